// Stand-in for Unity IAP's UnityEngine.Purchasing: a store that lists the configured products and leaves every purchase unpaid.
//
// UnityPurchasing.Initialize answers at once, inside the call: OnInitialized with a controller that
// lists the builder's products (available, empty price string, no receipt), or OnInitializeFailed
// (NoProductsAvailable) when the builder has none. InitiatePurchase answers at once as well:
// OnPurchaseFailed(product, PaymentDeclined) and no receipt; an unknown or unavailable product gets
// ProductUnavailable. Only a test may set StandardPurchasingModule.ApprovePurchasesForTests; then a
// purchase gets a receipt and goes to ProcessPurchase instead.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public partial interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public partial interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);

        void InitiatePurchase(string productId);

        void ConfirmPendingPurchase(Product product);
    }

    /// <summary>Store-specific extensions; the stand-in store has none.</summary>
    public partial interface IExtensionProvider
    {
    }

    public partial class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }

        public ProductType type { get; private set; }
    }

    public partial class ProductMetadata
    {
        /// <summary>No store reports a price here, so the string is empty.</summary>
        public string localizedPriceString { get; internal set; } = string.Empty;
    }

    public partial class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata();
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase { get; internal set; }

        public string transactionID { get; internal set; }

        public string receipt { get; internal set; }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }
    }

    public partial class ProductCollection
    {
        private readonly Product[] m_Products;

        internal ProductCollection(Product[] products)
        {
            m_Products = products;
        }

        public Product[] all
        {
            get { return m_Products; }
        }

        public Product WithID(string id)
        {
            return m_Products.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public partial class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public partial class StandardPurchasingModule
    {
        private static StandardPurchasingModule s_Instance;

        /// <summary>
        /// TEST-ONLY. False by default: every purchase is answered unpaid. A test sets it to true to
        /// let a purchase go through (a receipt is made and ProcessPurchase is called). No project or
        /// host code may set it.
        /// </summary>
        public static bool ApprovePurchasesForTests;

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return s_Instance ?? (s_Instance = new StandardPurchasingModule());
        }
    }

    public partial class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>A second product with the same id is ignored, as in Unity.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (m_Products.All(p => p.id != id))
                m_Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static partial class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.m_Products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var controller = new StandInStoreController(listener, builder.m_Products.Select(d => new Product(d)).ToArray());
            listener.OnInitialized(controller, controller);
        }

        private sealed partial class StandInStoreController : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener m_Listener;

            public StandInStoreController(IStoreListener listener, Product[] products)
            {
                m_Listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(string productId)
            {
                InitiatePurchase(products.WithID(productId));
            }

            public void InitiatePurchase(Product product)
            {
                if (product == null || !product.availableToPurchase)
                {
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (!StandardPurchasingModule.ApprovePurchasesForTests)
                {
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.transactionID = Guid.NewGuid().ToString("N");
                product.receipt = "{\"Store\":\"StandInTestStore\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
                m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            /// <summary>Nothing is held back by this store, so there is nothing to finish.</summary>
            public void ConfirmPendingPurchase(Product product)
            {
            }
        }
    }
}
