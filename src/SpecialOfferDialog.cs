/*
 * Displays the current special offer from SpecialOfferManager and handles buying it. Init must run
 * before BuyOffer, because it caches offerData. It fills the title and description (with
 * fallbacks), both prices, the currency signs and a percent-off label. It then rebuilds a centred
 * row of reward items with plus sprites between them under background. BuyOffer pays with feathers
 * for diamond offers and calls PurchaseCompleted right away. Other offers go through Purchaser
 * instead. PurchaseCompleted hides the dialog, grants the rewards, reports the offer's end date
 * and notifies GameScene.
 */
using System.Collections.Generic;

using UnityEngine;

using util;
using data;
using loader;
using manager;
using constants;

public class SpecialOfferDialog : Dialog
{
    public GameObject offerItemPrefab;
    public GameObject plusSpriteObj;

    public Transform background;

    public UILabel title;
    public UILabel description;

    public UILabel priceDiscount;
    public UILabel price;
    public UILabel percent;

    public UIButton buyButton;
    public UIButton closeBtn;

    public UILabel oldDollarSign;
    public UILabel newDollarSign;

    public UISprite oldDiamondSign;
    public UISprite newDiamondSign;

    /// <summary>
    /// The rounded percent fills {0}, with OFF on a second line.
    /// </summary>
    public static readonly string percentStr = "{0}%\nOFF";
    /// <summary>
    /// Fraction of an item's width used for each plus sprite slot; the spacing step between items
    /// is itemWidth times 1.85.
    /// </summary>
    public static readonly float plusWidthCoef = 0.85f;

    OfferData offerData;
    public List<OfferItem> offerItems = new List<OfferItem>();

    public List<GameObject> plusSprites = new List<GameObject>();

    public void Awake()
    {
        // Button handlers are wired once, in Awake.
        EventDelegate.Add(closeBtn.onClick, Hide);
        EventDelegate.Add(buyButton.onClick, BuyOffer);
    }

    public override void InitDialogMode()
    {
        dialogModes.Add(MODE_TYPE_FORCE_SHOW);
    }

    public void Init()
    {
        offerData = SpecialOfferManager.GetInstance().currOfferData;

        title.text = SpecialOfferManager.GetInstance().currOfferData.Name;

        // An offer with an empty name shows the generic VALUE_PACK text; an empty description
        // falls back to ONE_TIME_OFFER the same way.
        if (title.text.Equals(string.Empty))
        {
            title.text = StringsConstants.VALUE_PACK;
        }

        description.text = SpecialOfferManager.GetInstance().currOfferData.Description;

        if (description.text.Equals(string.Empty))
        {
            description.text = StringsConstants.ONE_TIME_OFFER;
        }

        priceDiscount.text = offerData.DiscountPrice.ToString();
        price.text = offerData.Price.ToString();

        // Exactly one sign pair is shown: diamond sprites for diamond offers, dollar labels
        // otherwise.
        if (offerData.isDiamondCurrency)
        {
            newDiamondSign.gameObject.SetActive(true);
            oldDiamondSign.gameObject.SetActive(true);

            oldDollarSign.gameObject.SetActive(false);
            newDollarSign.gameObject.SetActive(false);
        }
        else
        {
            oldDollarSign.gameObject.SetActive(true);
            newDollarSign.gameObject.SetActive(true);

            newDiamondSign.gameObject.SetActive(false);
            oldDiamondSign.gameObject.SetActive(false);
        }

        // Discount share of the full price, truncated by the int cast: Price 10 and DiscountPrice
        // 7 give 100 * 3 / 10 = 30, shown as 30% OFF.
        percent.text = string.Format(percentStr, (int) (100f * (offerData.Price - offerData.DiscountPrice) / offerData.Price));

        // Old items are cleared first, so calling Init again does not stack a second row.
        ClearItems();
        CreateItems();
    }

    public void ClearItems()
    {
        offerItems.Clear();
        plusSprites.Clear();

        // The loop ends only because each destroyed child leaves background's child list;
        // otherwise childCount would never drop.
        while (background.transform.childCount > 0)
        {
            NGUITools.Destroy(background.transform.GetChild(0).gameObject);
        }
    }

    public void CreateItems()
    {
        // Counts are kept as floats so the centring arithmetic below stays fractional.
        float itemsListCount = offerData.rewardsList.Count;
        float plusListCount = itemsListCount - 1;

        float itemWidth = offerItemPrefab.GetComponent<OfferItem>().GetWidth();
        float plusWidth = itemWidth * plusWidthCoef;

        // Centres the row on x = 0: with 3 items, itemWidth 100 and plusWidth 85, the step is 185,
        // the start is -185, and the items sit at -185, 0 and 185.
        float itemStartX = -(itemsListCount - 1) / 2f * (itemWidth + plusWidth);

        for (int i = 0; i < itemsListCount; i++)
        {
            OfferItem offerItem = NGUITools.AddChild(background.gameObject, offerItemPrefab).GetComponent<OfferItem>();
            offerItem.transform.localPosition = Vector3.right * (itemStartX + i * (itemWidth + plusWidth));

            // Only the first item gets true as its second argument.
            offerItem.Init(offerData.rewardsList[i], i == 0);

            offerItems.Add(offerItem);
        }

        // Plus sprites use the same step and are centred on their own count: with 2 of them, start
        // -92.5 gives -92.5 and 92.5, midway between the items above.
        float plusStartX = -(plusListCount - 1) / 2f * (itemWidth + plusWidth);

        for (int i = 0; i < plusListCount; i++)
        {
            GameObject plusSprite = NGUITools.AddChild(background.gameObject, plusSpriteObj);
            plusSprite.transform.localPosition = Vector3.right * (plusStartX + i * (itemWidth + plusWidth));

            plusSprites.Add(plusSprite);
        }
    }

    public void BuyOffer()
    {
        if (offerData.isDiamondCurrency)
        {
            // The feather balance is compared against the discount price truncated to an int.
            if (DataManager.GetInstanse().userData.feather < (int) offerData.DiscountPrice)
            {
                // When payment is disabled, the player only gets a toast instead of the feather
                // shop dialog.
                if (DataManager.GetInstanse().userData.configData.disablePayment)
                {
                    Util.ShowToastMassage(StringsConstants.HAVE_NOT_MONEY, Color.white, UtilConstants.TOAST_TIME);
                }
                else
                {
                    DialogManager.GetInstance().ShowBuyFeatherDialog();
                }
            }
            else
            {
                // Feathers are spent through ActionManager, and the rewards follow at once through
                // PurchaseCompleted.
                ActionManager.getInstanse().DoAction(ActionManager.Actions.ACTION_BUY_OFFER, (int) offerData.DiscountPrice, false);

                PurchaseCompleted();
            }
        }
        else
        {
            // Purchaser reads these static fields, so they must be set before BuyNonConsumable.
            // This branch does not call PurchaseCompleted itself.
            Purchaser.kProductIDNonConsumable = offerData.Sku;
            Purchaser.dollarPrice = offerData.DiscountPrice;

            Purchaser.GetInstance().BuyNonConsumable();
        }
    }

    public void PurchaseCompleted()
    {
        Hide();

        ChestManager.SEND_GET_CHESTS_REQUEST = false;
        RewardManager.GetInstance().GiveTrueReward(offerData.rewardsList, true);

        // Reports the end date for the current offer's UserOfferId after the rewards are given.
        manager.HttpClientManager.getInstance().SetOfferEndDate(SpecialOfferManager.GetInstance().currOfferData.UserOfferId, new manager.HttpClientManager.RequestObject());

        GameScene.instance.offerBuyComplete();
    }
}
