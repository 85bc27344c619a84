// Stand-in for Unity IAP (UnityEngine.Purchasing): the store knows the products the builder lists and starts a frame after
// Initialize; a purchase is answered a frame later, and it is unpaid (OnPurchaseFailed, PaymentDeclined) unless a test has called
// UnityPurchasing.AnswerNextPurchasePaid() first, which makes only the next purchase answer paid (ProcessPurchase) until EngineLoop.Reset.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition = new ProductDefinition();
        public bool availableToPurchase = true;
    }

    public class ProductCollection
    {
        public readonly List<Product> all = new List<Product>();
        /// <summary>
        /// Only definition.id is matched; Unity IAP also matches a store-specific id.
        /// </summary>
        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (products.WithID(id) == null)
                products.all.Add(new Product { definition = new ProductDefinition { id = id } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        internal static bool payNext;

        public static void AnswerNextPurchasePaid() { payNext = true; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = builder.products };
            EngineLoop.Post(() =>
            {
                if (store.products.all.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(store, new Extensions());
            });
        }

        class Extensions : IExtensionProvider { }

        class Store : IStoreController
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product product)
            {
                // availableToPurchase is not checked here; Unity IAP fails an unavailable product
                // with ProductUnavailable.
                bool paid = payNext;
                payNext = false;
                Debug.Log("Store: purchase of " + product.definition.id + (paid ? " paid" : " declined"));
                EngineLoop.Post(() =>
                {
                    // The returned PurchaseProcessingResult is ignored; in Unity IAP a Pending
                    // result keeps the transaction open until ConfirmPendingPurchase is called.
                    if (paid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                    else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                });
            }
        }
    }
}
