/*
 * Shows four feather packages taken from configData.paymentPackagesFeathers and feather_skus, and
 * starts a purchase through Purchaser when a row's buy button is clicked. Show picks one of two
 * layouts depending on whether AdvertManager has an ad ready, fills the labels through
 * InitFeatherBuy and SetFeatherStrikedText, and wires the close and buy handlers. While the dialog
 * is open the shop's touches are disabled. Hide turns them back on, and every buy click and the
 * close button go through Hide. WatchVideo is a separate entry point that grants adRewardFeathers
 * once an ad has played.
 */
using UnityEngine;
using util;
using util.order;

public class BuyFeathersDialog : Dialog {
	public UILabel row1FeatherLabel;
	public UILabel row2FeatherLabel;
	public UILabel row3FeatherLabel;
	public UILabel row4FeatherLabel;
	
	public UILabel row1ForLabel;
	public UILabel row2ForLabel;
	public UILabel row3ForLabel;
	public UILabel row4ForLabel;
	
	public UILabel row1BuyLabel;
	public UILabel row2BuyLabel;
	public UILabel row3BuyLabel;
	public UILabel row4BuyLabel;

	public UILabel row1DollarSighLabel;
	public UILabel row2DollarSighLabel;
	public UILabel row3DollarSighLabel;
	public UILabel row4DollarSighLabel;

	public UILabel row1DiscountSighLabel;
	public UILabel row2DiscountSighLabel;
	public UILabel row3DiscountSighLabel;
	public UILabel row4DiscountSighLabel;

	public UISprite strikedSprite1;
	public UISprite strikedSprite2;
	public UISprite strikedSprite3;
	public UISprite strikedSprite4;

	public UISprite badge;
	public UISprite newBadge;
	
	public UIButton row1BuyBtn;
	public UIButton row2BuyBtn;
	public UIButton row3BuyBtn;
	public UIButton row4BuyBtn;
	
	public UIButton closeBtn;

	public UISprite bg;
	public UISprite newBg;
	
	public UILabel title;
	public UILabel hiddenTitle;

	public GameObject rowsContainer;

	public GameObject bgTransform;
	public GameObject newBgTransform;
	public GameObject videoRow;
	public UILabel videoFeatherLabel;
	
	/// <summary>
	/// Sprite names that SetDiscountBadge gives to badge and newBadge, one for each supported
	/// discount value.
	/// </summary>
	private string discount20 = "discount_20";
	private string discount30 = "discount_30";
	private string discount40 = "discount_40";
	private string discount50 = "discount_50";
	
	public override void InitDialogMode() {
		dialogModes.Add(MODE_TYPE_FORCE_SHOW);
	}
	
	public override void Show () {
		// With an ad ready, the older background and the video row are shown and the rows move to
		// bgTransform's position. Otherwise the video row is hidden and the rows sit at
		// newBgTransform. The video label shows the same adRewardFeathers amount that WatchVideo
		// later grants.
		if(AdvertManager.GetInstance().AdExists()) {
			newBg.gameObject.SetActive(false);
			bg.gameObject.SetActive(true);
			videoRow.gameObject.SetActive(true);
			rowsContainer.transform.position = bgTransform.transform.position;
			videoFeatherLabel.text = DataManager.GetInstanse().userData.configData.adRewardFeathers.ToString();
		} else {
			newBg.gameObject.SetActive(true);
			bg.gameObject.SetActive(false);
			videoRow.gameObject.SetActive(false);
			rowsContainer.transform.position = newBgTransform.transform.position;

		}
		
		// Show adds its handlers every time it runs; Add skips one already there (the same method
		// on this dialog), so a dialog shown twice still runs each click handler once.
		EventDelegate.Add(closeBtn.onClick, () => {
			Hide();
		});
		
		// gameScene is a field that WatchVideo and Hide read again later, so Show sets it before
		// either can run. An open possibleContentDialog is closed so it does not stay on top of
		// this one.
		gameScene = GameScene.instance;
		if (gameScene != null) {
			if(gameScene.possibleContentDialog != null && gameScene.possibleContentDialog.IsOpen) {	
				gameScene.possibleContentDialog.Hide();
			}
		}
		
		InitFeatherBuy();
		
		// Row N uses index N-1 of both feather_skus and paymentPackagesFeathers, so the two lists
		// must line up by index and hold at least four entries. Hide runs first, which gives shop
		// touches back at once. The static kProductIDNonConsumable and dollarPrice are assigned
		// before BuyNonConsumable is called.
		EventDelegate.Add(row1BuyBtn.onClick, () => {
			Hide();
			Purchaser.kProductIDNonConsumable = DataManager.GetInstanse().userData.configData.feather_skus[0];
			Purchaser.dollarPrice = DataManager.GetInstanse().userData.configData.paymentPackagesFeathers[0][1];
			Purchaser.GetInstance().BuyNonConsumable();
		});
		
		EventDelegate.Add(row2BuyBtn.onClick, () => {
			Hide();
			Purchaser.kProductIDNonConsumable = DataManager.GetInstanse().userData.configData.feather_skus[1];
			Purchaser.dollarPrice = DataManager.GetInstanse().userData.configData.paymentPackagesFeathers[1][1];
			Purchaser.GetInstance().BuyNonConsumable();
		});
		
		EventDelegate.Add(row3BuyBtn.onClick, () => {
			Hide();
			Purchaser.kProductIDNonConsumable = DataManager.GetInstanse().userData.configData.feather_skus[2];
			Purchaser.dollarPrice = DataManager.GetInstanse().userData.configData.paymentPackagesFeathers[2][1];
			Purchaser.GetInstance().BuyNonConsumable();
		});
		
		EventDelegate.Add(row4BuyBtn.onClick, () => {
			Hide();
			Purchaser.kProductIDNonConsumable = DataManager.GetInstanse().userData.configData.feather_skus[3];
			Purchaser.dollarPrice = DataManager.GetInstanse().userData.configData.paymentPackagesFeathers[3][1];
			Purchaser.GetInstance().BuyNonConsumable();
		});
		
		// Paired with EnableShopTouches in Hide.
		gameScene.GetComponent<InputController>().EnableUITouches();
		gameScene.ShopDialogScript.DisableShopTouches();

		title.text = StringsConstants.BUY_DIAMONDS;
		hiddenTitle.text = StringsConstants.BUY_DIAMONDS;
		
		row1ForLabel.text = StringsConstants.FOR;
		row2ForLabel.text = StringsConstants.FOR;
		row3ForLabel.text = StringsConstants.FOR;
		row4ForLabel.text = StringsConstants.FOR;
		
		row1BuyLabel.text = StringsConstants.BUY;
		row2BuyLabel.text = StringsConstants.BUY;
		row3BuyLabel.text = StringsConstants.BUY;
		row4BuyLabel.text = StringsConstants.BUY;
		
		base.Show();
	}

	/// <summary>
	/// Ad availability is checked again at click time, because it can change after Show chose the
	/// layout. Feathers are added only inside the ShowAd callback, and the coin animation plays
	/// only when a GameScene was found.
	/// </summary>
	public void WatchVideo() {
		if(AdvertManager.GetInstance().AdExists()) {
			AdvertManager.GetInstance().ShowAd(()=>{
				ActionManager.getInstanse().DoAction(ActionManager.Actions.ACTION_ADD_FEATHER, 
					DataManager.GetInstanse().userData.configData.adRewardFeathers, false);
				if(gameScene != null) {
					util.Util.AnimateMoney(DataManager.GetInstanse().userData.configData.adRewardFeathers, false, null, true, -15, false, CoinPrefab.Type.Diamond);
				}
			});			
		} else {
			util.Util.ShowToastMassage(StringsConstants.NO_VIDEO_AVAILABLE, Color.white, UtilConstants.TOAST_TIME);
		}
	}
	
	/// <summary>
	/// Each package entry is read by position: [0] is the feather count, [1] is the price shown
	/// after "$" and passed to Purchaser, and [2] is the price shown in the discount label.
	/// Example: an entry {100, 2, 4} shows 100 and $2, and $4 when discounts are on.
	/// </summary>
	public void InitFeatherBuy() {
		row1FeatherLabel.text = DataManager.GetInstanse().userData.configData.paymentPackagesFeathers[0][0].ToString();
		row2FeatherLabel.text = DataManager.GetInstanse().userData.configData.paymentPackagesFeathers[1][0].ToString();
		row3FeatherLabel.text = DataManager.GetInstanse().userData.configData.paymentPackagesFeathers[2][0].ToString();
		row4FeatherLabel.text = DataManager.GetInstanse().userData.configData.paymentPackagesFeathers[3][0].ToString();
		
		row1DollarSighLabel.text = "$" + DataManager.GetInstanse().userData.configData.paymentPackagesFeathers[0][1].ToString();
		row2DollarSighLabel.text = "$" + DataManager.GetInstanse().userData.configData.paymentPackagesFeathers[1][1].ToString();
		row3DollarSighLabel.text = "$" + DataManager.GetInstanse().userData.configData.paymentPackagesFeathers[2][1].ToString();
		row4DollarSighLabel.text = "$" + DataManager.GetInstanse().userData.configData.paymentPackagesFeathers[3][1].ToString();

		SetFeatherStrikedText(DataManager.GetInstanse().userData.configData.showDiscountOnFeatherPackages,
		                      DataManager.GetInstanse().userData.configData.showDiscountBadge);
	}

	/// <summary>
	/// With discounts on, the strike sprites and discount labels are shown for all four rows, and
	/// the badge is set only when showDiscoutBadge is also true. With discounts off, the strike
	/// sprites and both badges are hidden.
	/// </summary>
	public void SetFeatherStrikedText(bool isDiscountOnFeatherPackages, bool showDiscoutBadge) {
		if (isDiscountOnFeatherPackages) {
			strikedSprite1.gameObject.SetActive(true);
			strikedSprite2.gameObject.SetActive(true);
			strikedSprite3.gameObject.SetActive(true);
			strikedSprite4.gameObject.SetActive(true);
			
			row1DiscountSighLabel.gameObject.SetActive(true);
			row2DiscountSighLabel.gameObject.SetActive(true);
			row3DiscountSighLabel.gameObject.SetActive(true);
			row4DiscountSighLabel.gameObject.SetActive(true);
			
			row1DiscountSighLabel.text = "$" + DataManager.GetInstanse().userData.configData.paymentPackagesFeathers
																							 [0][2].ToString();
			row2DiscountSighLabel.text = "$" + DataManager.GetInstanse().userData.configData.paymentPackagesFeathers
																							 [1][2].ToString();
			row3DiscountSighLabel.text = "$" + DataManager.GetInstanse().userData.configData.paymentPackagesFeathers
																							 [2][2].ToString();
			row4DiscountSighLabel.text = "$" + DataManager.GetInstanse().userData.configData.paymentPackagesFeathers
																							 [3][2].ToString();

			if(showDiscoutBadge) {
				SetDiscountBadge(DataManager.GetInstanse().userData.configData.discountBadgeValue);
			}
			
		} else {
			strikedSprite1.gameObject.SetActive(false);
			strikedSprite2.gameObject.SetActive(false);
			strikedSprite3.gameObject.SetActive(false);
			strikedSprite4.gameObject.SetActive(false);
						
			badge.gameObject.SetActive(false);
			newBadge.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Only 20, 30, 40 and 50 map to badge sprites; any other value hides both badges. The badge
	/// is shown first, so one hidden by an earlier config shows again.
	/// </summary>
	public void SetDiscountBadge(int badgeValue) {
		badge.gameObject.SetActive(true);
		if (badgeValue == 20) {
			badge.spriteName = discount20;
			newBadge.spriteName = discount20;
		} else if (badgeValue == 30) {
			badge.spriteName = discount30;
			newBadge.spriteName = discount30;
		} else if (badgeValue == 40) {
			badge.spriteName = discount40;
			newBadge.spriteName = discount40;
		} else if (badgeValue == 50) {
			badge.spriteName = discount50;
			newBadge.spriteName = discount50;
		} else {
			badge.gameObject.SetActive(false);
			newBadge.gameObject.SetActive(false);
		}
		// This check reads the config's discountBadgeValue rather than badgeValue, so a zero in
		// config hides badge even when a supported value was passed. newBadge ends hidden after
		// the next line whatever the value.
		if (DataManager.GetInstanse().userData.configData.discountBadgeValue == 0)
			badge.gameObject.SetActive(false);

		newBadge.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Shop touches are re-enabled before the base hide runs. This depends on gameScene having been
	/// set by Show.
	/// </summary>
	public override void Hide() {
		gameScene.ShopDialogScript.EnableShopTouches();
		base.Hide();
	}
}
