// Stands in for Unity IAP (UnityEngine.Purchasing). The store initialises with the configured
// products on the next frame, priced in USD as the product catalog (Resources/IAPProductCatalog)
// lists them; every purchase then fails as unpaid (OnPurchaseFailed with
// PaymentDeclined) unless a test has called UnityPurchasing.TestOnlyApproveNextPurchase(), which
// lets the next purchase through with a receipt that CrossPlatformValidator accepts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum AppStore
    {
        GooglePlay,
        AppleAppStore
    }

    public enum ProductType
    {
        Consumable
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public interface IPurchasingModule
    {
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance(AppStore store)
        {
            // The store argument is ignored; Unity IAP uses it to choose the store it connects to.
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is dropped here; Unity IAP keeps it in the product's definition.
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
            storeSpecificId = id;
        }

        public string id { get; private set; }

        public string storeSpecificId { get; private set; }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; internal set; }

        public string isoCurrencyCode { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, decimal price)
        {
            this.definition = definition;
            metadata = new ProductMetadata { localizedPrice = price, isoCurrencyCode = "USD" };
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase
        {
            // Always true in this stub; Unity IAP reports whether the store offers the product.
            get { return true; }
        }

        public string receipt { get; internal set; }

        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product[] all { get; private set; }

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public static class UnityPurchasing
    {
        private static bool approveNextPurchase;
        private static int transactions;

        // Receipts this store issued, by receipt, with their product id.
        internal static readonly Dictionary<string, string> IssuedReceipts = new Dictionary<string, string>();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Dictionary<string, decimal> prices = CatalogPrices();
            var store = new Store(listener, builder.products.Select(d => new Product(d, prices.GetValueOrDefault(d.id))).ToArray());
            NextFrame(() => listener.OnInitialized(store, store));
        }

        // The prices of the catalog's products: {"products": [{"id": ..., "googlePrice": {"num": ...}}]}.
        private static Dictionary<string, decimal> CatalogPrices()
        {
            var prices = new Dictionary<string, decimal>();
            TextAsset catalog = Resources.Load<TextAsset>("IAPProductCatalog");
            if (catalog != null)
            {
                using (JsonDocument json = JsonDocument.Parse(catalog.text))
                {
                    foreach (JsonElement product in json.RootElement.GetProperty("products").EnumerateArray())
                    {
                        prices[product.GetProperty("id").GetString()] = product.GetProperty("googlePrice").GetProperty("num").GetDecimal();
                    }
                }
            }
            return prices;
        }

        // For tests only: the next purchase is paid instead of failing as unpaid.
        public static void TestOnlyApproveNextPurchase()
        {
            approveNextPurchase = true;
        }

        private static void NextFrame(Action action)
        {
            Action once = null;
            once = () =>
            {
                UnityStandIn.PlayerLoop.Updated -= once;
                action();
            };
            UnityStandIn.PlayerLoop.Updated += once;
        }

        private sealed class Store : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener listener;

            internal Store(IStoreListener listener, Product[] products)
            {
                this.listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                bool paid = approveNextPurchase;
                approveNextPurchase = false;
                NextFrame(() =>
                {
                    if (!paid)
                    {
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }
                    product.transactionID = "standin." + ++transactions;
                    string json = JsonSerializer.Serialize(new Dictionary<string, string> { { "productId", product.definition.id }, { "orderId", product.transactionID } });
                    string payload = JsonSerializer.Serialize(new Dictionary<string, string> { { "json", json }, { "signature", "" } });
                    product.receipt = JsonSerializer.Serialize(new Dictionary<string, string> { { "Store", "StandIn" }, { "TransactionID", product.transactionID }, { "Payload", payload } });
                    IssuedReceipts[product.receipt] = product.definition.id;
                    // The result ProcessPurchase returns is ignored, so Pending has no effect
                    // here; Unity IAP keeps a pending purchase open and delivers it again until it
                    // is confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    // Accepts only the receipts the stand-in store issued.
    public class CrossPlatformValidator
    {
        /// <summary>
        /// The key and certificate are ignored here; Unity IAP checks receipt signatures against
        /// them.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            string productId;
            if (unityIAPReceipt == null || !UnityPurchasing.IssuedReceipts.TryGetValue(unityIAPReceipt, out productId))
            {
                throw new IAPSecurityException("Receipt not issued by this store");
            }
            return new IPurchaseReceipt[] { new Receipt(productId) };
        }

        private sealed class Receipt : IPurchaseReceipt
        {
            internal Receipt(string productID)
            {
                this.productID = productID;
            }

            public string productID { get; private set; }
        }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
