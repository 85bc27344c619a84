/*
 * Runs the food dialog over the FoodDelivery singleton. Show sets the close button, texts and
 * upgrade button look. Init binds the upgrade, order and claim handlers and does a first refresh.
 * After that, Update animates the waiting dots every frame and re-reads times, prices and produced
 * food. Nothing refreshes until Init has stored foodDelivery. The shared dialog sound source plays
 * the kitchen sound while food cooks, and both the refresh and Hide stop it.
 */
using UnityEngine;
using data;
using manager;
using util;

public class FoodDeliveryDialog : Dialog
{
 	/// <summary>
 	/// Cached in Init; while it is null, InitUpdateableLabeles does nothing.
 	/// </summary>
 	private FoodDelivery foodDelivery;
	
	public UIButton closeBtn;
	public UIButton upgradeBtn;
	public UISprite upgradeBtnSprite;
	public UIButton orderBtn;
	public UIButton tapToClaimBtn;

	public UILabel foodDuration;


	public UILabel title;
	public UILabel tapToClaimLabel;

	public UILabel orderLabel;
	public UISprite orderCoinSprite;
	public UILabel orderValueLabel;
	public UILabel levelLabel;
	public UILabel timeLabel;
	public UILabel foodLabel;
	
	public UILabel upgradePrice;
	public UISprite upgradePriceCoin;
	public UISprite upgradeBtnIcon;
	public UILabel upgradingLabel;

	public GameObject upgradePriceContainer;

	public GameObject timerBottomGO;
	public GameObject timerTopGO;
	
	public UILabel dotLabel;
	/// <summary>
	/// Seconds since the dot label last changed; reset whenever a dot is added or the label is
	/// cleared.
	/// </summary>
	private float dotCurrTime = 0f;
	
	/// <summary>
	/// Together with DOT_ANIM_TIME, the label goes "", ".", "..", "..." and back, one step every
	/// half second.
	/// </summary>
	private readonly int DOT_LABEL_LIMIT = 3;
	private readonly float DOT_ANIM_TIME = 0.5f;
	
	void Start () 
	{
	}

	public override void InitDialogMode ()
	{
		dialogModes.Add (MODE_TYPE_FORCE_SHOW);
	}

	public void StartIconAnimation()
	{
		// The order button pulses only for players at or below the configured level cap.
		if( DataManager.GetInstanse().userData.level <= DataManager.GetInstanse().userData.configData.buttonsAnimationMaxLevel )
		{
			orderBtn.GetComponent<TweenScale>().enabled = true;
		}
	}

	public void StopIconAnimation()
	{
		orderBtn.GetComponent<TweenScale>().enabled = false;
	}

	public override void Show()
	{
		base.Show();
		gameScene = GameScene.instance;
		// Set replaces the close handler of an earlier Show, so Hide runs once per tap.
		EventDelegate.Set(closeBtn.onClick, () => 
		                  {
			Hide();
		}
		                  );
		
		title.text = StringsConstants.FOOD;
		upgradingLabel.text = StringsConstants.UPGRADING;
		tapToClaimLabel.text = StringsConstants.TAP_TO_CLAIM;
		
		gameScene.HideOvenDoneView();

		InitUpgradeButtonState();

	}

	public void EnableTapToClaimLabelAnimation()
	{
		tapToClaimLabel.GetComponent<TweenScale>().enabled = true;
	}
	public void DisableTapToClaimLabelAnimation()
	{
		tapToClaimLabel.GetComponent<TweenScale>().enabled = false;
	}

	void Update ()
	{
		// Dialog's own frame logic runs before the dialog's animation and refresh.
		base.Update();
		DotAnimation();
		InitUpdateableLabeles();
	}

	public void DotAnimation()
	{
		// Time is added after the checks, so a step fires on the first frame after 0.5 s has built
		// up. Text longer than three characters matches neither branch and is left as it is.
		if (dotCurrTime >= DOT_ANIM_TIME && dotLabel.text.Length < DOT_LABEL_LIMIT)
		{
			dotCurrTime = 0;
			dotLabel.text = dotLabel.text+".";
		} 
		else if (dotCurrTime >= DOT_ANIM_TIME && dotLabel.text.Length == DOT_LABEL_LIMIT)
		{
			dotCurrTime = 0;
			dotLabel.text = string.Empty;
		}
		
		dotCurrTime += Time.deltaTime;
	}	
	
	public void Init()
	{
		foodDelivery = FoodDelivery.instance;

		// EventDelegate.Add appends, so clearing first keeps repeated Init calls from binding each
		// handler again.
		upgradeBtn.onClick.Clear ();
		orderBtn.onClick.Clear ();
		tapToClaimBtn.onClick.Clear ();
		
		// The kitchen sound starts only while food production time remains.
		if (foodDelivery.GetFoodProduceRemainingTime() > 0)
		{
			manager.SoundManager.getInstance().playSound (manager.SoundManager.KITCHEN,GameScene.instance.dialogSoundSource,true);
		}

		EventDelegate.Add(upgradeBtn.onClick, () => 
		                  {
			EventManager.TriggerEvent(TutorialManager.OVEN_UPGRADED);
			foodDelivery.ClaimFoodForUpgrade();
			UpgradeSound ();
			// Moves the timer to the top anchor at once; the next refresh keeps it there while
			// upgradeRemainingTime is above zero.
			timeLabel.gameObject.transform.position = timerTopGO.transform.position;
		    upgradingLabel.gameObject.SetActive (true);
			InitUpgradeButtonState();
		}
		                  );
		// In this tutorial case Init returns with only the upgrade handler bound. Order and claim
		// stay unbound, labels are not refreshed and the oven button keeps animating.
		if (InputController.instance.isTutorialMode && DataManager.GetInstanse().userData.level >= 5 &&
			DataManager.GetInstanse().userData.coin>=FoodDelivery.instance.GetUpGradePrice() && FoodDelivery.instance.currentContractData.level == 1)
		{
			EventManager.TriggerEvent(TutorialManager.USER_LEVEL_FOR_OVEN);
			return;
		}

		EventDelegate.Add(orderBtn.onClick, () => 
		                  {
			if (foodDelivery.userCanOrder)
			{
				// This repeats InitOrderButtonState's test, because sprite and alpha changes alone
				// leave the button clickable. Example: cost index 2, remaining 100 s, 4 costs,
				// duration 60 s gives 200 ≤ 180, which is false, so a toast shows. With 0 s
				// remaining the left side is 0, so the order goes through.
				if (foodDelivery.GetCostIndex () * foodDelivery.userFoodContractData.foodProduceRemainingTime <=
					(foodDelivery.currentContractData.costs.Count - 1) * foodDelivery.currentContractData.duration) 
				{
					foodDelivery.AgreeToNewContract();
					EventManager.TriggerEvent(TutorialManager.FOOD_ORDERED);
				} else {
				
					util.Util.ShowToastMassage (StringsConstants.OVEN_LAST_CONTRACT, Color.white, UtilConstants.TOAST_TIME); 
				
				}
			}
		}
		                  );
		
		EventDelegate.Add(tapToClaimBtn.onClick, () => 
		                  {
			
			// The count comes from the label text set by InitUpdateableLabeles; int.Parse throws
			// if that text is not an integer. The claim animation stops even when there is nothing
			// to claim.
			if(int.Parse( foodLabel.text)>0)
			{
				foodDelivery.ClaimFood();
				ParticlesManager.GetInstance().Create(ParticlesManager.FOOD_PARTICLES_2D, gameScene.foodDeliveryDialog.tapToClaimBtn.transform.position,false,true,0);
			} 
			DisableTapToClaimLabelAnimation();
		}
		                  );
		
		// InitUpdateableLabeles also calls InitOrderButtonState, so the call that follows repeats
		// it.
		InitUpdateableLabeles();
		InitOrderButtonState();
		InitUpgradeButtonState();

		if (GameScene.instance.ovenButton != null)
		{
			GameScene.instance.ovenButton.GetComponent<OvenButton>().StopIconAnimation();
		}
		
	}

	public void InitOrderButtonState()
	{
		if (foodDelivery.GetCostIndex () *foodDelivery.userFoodContractData.foodProduceRemainingTime <= 
		    (foodDelivery.currentContractData.costs.Count - 1) * foodDelivery.currentContractData.duration)
		{
			orderBtn.normalSprite = "btn_green";
			orderBtn.pressedSprite = "btn_green";
			
			orderLabel.alpha = 1f;
			orderValueLabel.alpha = 1f;
			orderCoinSprite.alpha = 1f;
		}
		else
		{
			orderBtn.normalSprite = "btn_disabled";
			orderBtn.pressedSprite = "btn_disabled";
			orderLabel.alpha = 0.5f;
			orderValueLabel.alpha = 0.5f;
			orderCoinSprite.alpha = 0.5f;
		}
	}

	public void InitUpgradeButtonState()
	{
		FoodContractData nextContract = FoodDelivery.instance.GetNextContractData ();
		// Example: next contract unlockLevel 8 and user level 7 give disabled sprites at 0.5
		// alpha. At level 8 or above the button gets passive sprites at full alpha.
		if (nextContract.unlockLevel <= DataManager.GetInstanse().userData.level)
		{
			upgradeBtn.normalSprite = "btn_passive";
			upgradeBtn.pressedSprite = "btn_passive";
			
			upgradePriceCoin.alpha = 1f;
			upgradeBtnIcon.alpha = 1f;
			upgradePrice.alpha = 1f;
		}
		else
		{
			upgradeBtn.normalSprite = "btn_disabled";
			upgradeBtn.pressedSprite = "btn_disabled";
			
			upgradePriceCoin.alpha = 0.5f;
			upgradeBtnIcon.alpha = 0.5f;
			upgradePrice.alpha = 0.5f;
		}
	}

	public void UpgradeSound()
	{
		manager.SoundManager.getInstance().playSound (manager.SoundManager.POWER,GameScene.instance.dialogSoundSource,false);
	}
	
	public void OrderSound()
	{
    }

	public void ClaimSound()
	{
        manager.SoundManager.getInstance().playSound(manager.SoundManager.KITCHEN_OFF,GameScene.instance.dialogSoundSource,false);

	}

	private void InitUpdateableLabeles()
	{
		if (foodDelivery != null && foodDelivery.userFoodContractData != null)
		{
			// While an upgrade runs, order, upgrade and price are hidden, and the level shown is
			// the current contract level minus one, so level 3 reads "LV 2".
			if (foodDelivery.userFoodContractData.upgradeRemainingTime > 0)
			{
				orderBtn.gameObject.SetActive (false);
				upgradeBtn.gameObject.SetActive(false);
				timeLabel.gameObject.transform.position = timerTopGO.transform.position;
				upgradingLabel.gameObject.SetActive (true);

				upgradePriceContainer.gameObject.SetActive(false);

				levelLabel.text = StringsConstants.LV + " "+(foodDelivery.GetCurrentContract ().level-1);
			} 
			else 
			{
				orderBtn.gameObject.SetActive (true);
				timeLabel.gameObject.transform.position = timerBottomGO.transform.position;
				upgradingLabel.gameObject.SetActive (false);
				upgradeBtn.gameObject.SetActive(true);
				
				upgradePriceContainer.gameObject.SetActive(true);

				upgradePrice.text = foodDelivery.GetUpGradePrice ().ToString ();
				levelLabel.text = StringsConstants.LV+" "+foodDelivery.GetCurrentContract ().level.ToString ();
			}
			
			orderValueLabel.text = foodDelivery.GetUpdatePrice().ToString();
		    foodDuration.text = foodDelivery.GetCurrentContract().food + "/" + Util.convertTimeInSecondsToString( foodDelivery.GetCurrentContract().duration);
			// Food production time comes first; when it is zero, the timer falls back to the
			// upgrade time.
			int time = foodDelivery.GetFoodProduceRemainingTime();
			
			if (time == 0)
			{
				time = foodDelivery.GetUpgradeRemainingTime();
				orderLabel.text = StringsConstants.ORDER;
			}
			else
			{
				orderLabel.text = StringsConstants.ORDER_MORE;
			}
			
			timeLabel.text = Util.convertTimeInSecondsToString(time);
			foodLabel.text = foodDelivery.GetproducedFood();
		
			// Stops the kitchen loop started in Init once no food is cooking and no upgrade runs.
			if (time <= 0 && GameScene.instance.dialogSoundSource != null &&
				GameScene.instance.dialogSoundSource.isPlaying) {
				GameScene.instance.dialogSoundSource.Stop();
			}
			
			InitOrderButtonState ();
			
			// The claim prompt pulses only when both times are zero and produced food is positive.
			// An upgrade in progress keeps time above zero, which turns it off.
			if (time == 0 && FoodDelivery.instance != null && int.Parse (FoodDelivery.instance.GetproducedFood ()) > 0) {
				EnableTapToClaimLabelAnimation ();
			} else {
				DisableTapToClaimLabelAnimation();
			}
		}
	}

	public override void Hide()
	{
		base.Hide();
        if (GameScene.instance.dialogSoundSource != null)
        {
            GameScene.instance.dialogSoundSource.Stop (); // kitchen_on and kitchen_off
        }
	}
}
