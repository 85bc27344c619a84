/*
 * Builds the catalogue and starts Unity IAP with itself as the listener. Buying works only after
 * OnInitialized has stored the controller. ProcessPurchase routes each answer by looking its SKU
 * up in the feather list.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using data;
using manager;
using util;

// The in-app store (Unity IAP). Its products are the feather packs' SKUs and a money-priced offer's SKU, so it starts once the
// player has loaded. BuyNonConsumable buys kProductIDNonConsumable; dollarPrice is its price for the payment event. Only a paid
// answer gives anything: a pack's feathers, or the offer's completion.
public class Purchaser : IStoreListener
{
    public static string kProductIDNonConsumable;
    public static float dollarPrice;

    private static Purchaser instance;
    private IStoreController storeController;

    /// <summary>
    /// The private constructor means instances come only through GetInstance.
    /// </summary>
    private Purchaser() { }

    public static Purchaser GetInstance()
    {
        if (instance == null)
            instance = new Purchaser();
        return instance;
    }

    public static void ClearInstance()
    {
        instance = null;
    }

    /// <summary>
    /// Needs the user's config and the current offer loaded first; a diamond-priced offer adds
    /// nothing to the catalogue.
    /// </summary>
    public void InitializePurchasing()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string sku in DataManager.GetInstanse().userData.configData.feather_skus)
            builder.AddProduct(sku, ProductType.Consumable);
        OfferData offer = SpecialOfferManager.GetInstance().currOfferData;
        if (offer != null && !offer.isDiamondCurrency)
            builder.AddProduct(offer.Sku, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyNonConsumable()
    {
        // Before OnInitialized, or after the store failed to start, storeController is null, so
        // the buy ends with the failure toast.
        Product product = storeController == null ? null : storeController.products.WithID(kProductIDNonConsumable);
        if (product == null || !product.availableToPurchase)
        {
            Debug.Log("Purchaser: " + kProductIDNonConsumable + " can't be bought now");
            Util.ShowToastMassage(StringsConstants.FAILED, Color.white, UtilConstants.TOAST_TIME);
            return;
        }
        storeController.InitiatePurchase(product);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Purchaser: the store did not start: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string sku = args.purchasedProduct.definition.id;
        ConfigData config = DataManager.GetInstanse().userData.configData;
        // dollarPrice is logged for every completed purchase, whether a feather pack or the offer.
        AnalyticsManager.instance.LogEventPayment(dollarPrice, Application.identifier, sku, UtilConstants.CONFIG_VERSION);
        // The pack's index in feather_skus picks its row of paymentPackagesFeathers, and that
        // row's first entry is the feather count. For example, a SKU at index 2 grants
        // paymentPackagesFeathers[2][0] feathers.
        int pack = config.feather_skus.IndexOf(sku);
        if (pack >= 0)
        {
            int feathers = (int)config.paymentPackagesFeathers[pack][0];
            ActionManager.getInstanse().DoAction(ActionManager.Actions.ACTION_ADD_FEATHER, feathers);
            Util.AnimateMoney(feathers, false, null, true, 0, true, CoinPrefab.Type.Diamond);
        }
        else
        {
            // Any SKU missing from feather_skus is treated as the offer.
            GameScene.instance.specialOfferDialog.PurchaseCompleted();
        }
        // Complete tells Unity IAP the purchase is finished, so it is not delivered to
        // ProcessPurchase again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchaser: " + product.definition.id + " failed: " + reason);
        Util.ShowToastMassage(StringsConstants.FAILED, Color.white, UtilConstants.TOAST_TIME);
    }
}
