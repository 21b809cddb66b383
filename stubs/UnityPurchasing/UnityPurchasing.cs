// Stand-in for Unity IAP (UnityEngine.Purchasing). The store knows the products the game defines
// (with blank store metadata) and answers unpaid: a purchase fails with PaymentDeclined unless a
// test's own call has set StandardPurchasingModule.PaysForTests, in which case it is paid and
// handed to ProcessPurchase with a Google Play style receipt. Callbacks are made at once.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    /// <summary>
    /// Initialize turns the builder's definitions into Product objects held by one StoreController,
    /// which is passed to the listener as both controller and extension provider. The controller
    /// remembers the id of each purchase the listener answered with Pending, and it refuses another
    /// purchase of that id until ConfirmPendingPurchase clears it.
    /// </summary>
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, PaymentDeclined }

    public enum PurchaseProcessingResult { Complete, Pending }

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
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider { }

    public class ProductDefinition
    {
        public readonly string id;
        public readonly string storeSpecificId;
        public readonly ProductType type;

        public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString = string.Empty;
        public string localizedTitle = string.Empty;
        public string localizedDescription = string.Empty;
        public string isoCurrencyCode = string.Empty;
        public decimal localizedPrice;
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata();
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> list;

        internal ProductCollection(List<Product> list) { this.list = list; }

        public Product[] all { get { return list.ToArray(); } }

        public Product WithID(string id) { return list.Find(p => p.definition.id == id); }

        public Product WithStoreSpecificID(string id) { return list.Find(p => p.definition.storeSpecificId == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        /// Test hook: when true the store takes payment. Only tests set it.
        public static bool PaysForTests;

        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // Both module arguments are ignored and each call returns a new empty builder, whereas
            // in Unity IAP the modules supply the store that Initialize then talks to.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            List<Product> products = builder.products.ConvertAll(d => new Product(d));
            StoreController controller = new StoreController(listener, new ProductCollection(products));
            listener.OnInitialized(controller, controller);
        }
    }

    internal class StoreController : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener listener;
        private readonly HashSet<string> pending = new HashSet<string>();

        public ProductCollection products { get; private set; }

        internal StoreController(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !product.availableToPurchase)
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
            else if (pending.Contains(product.definition.id))
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
            else if (!StandardPurchasingModule.PaysForTests)
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            else
            {
                product.transactionID = "GPA." + Guid.NewGuid().ToString("N");
                product.receipt = Receipt(product);
                if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending)
                    pending.Add(product.definition.id);
            }
        }

        public void ConfirmPendingPurchase(Product product)
        {
            if (product != null) pending.Remove(product.definition.id);
        }

        // {"Store":"GooglePlay","TransactionID":..,"Payload":"{\"json\":\"{..purchaseToken..}\",\"signature\":\"\"}"}
        private static string Receipt(Product product)
        {
            string token = Guid.NewGuid().ToString("N");
            string json = "{\"orderId\":" + Quote(product.transactionID) + ",\"packageName\":" + Quote(Application.bundleIdentifier)
                + ",\"productId\":" + Quote(product.definition.storeSpecificId) + ",\"purchaseTime\":" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
                + ",\"purchaseState\":0,\"purchaseToken\":" + Quote(token) + "}";
            // The signature is left empty, whereas a Google Play receipt from Unity IAP carries
            // the store's signature of the json.
            string payload = "{\"json\":" + Quote(json) + ",\"signature\":\"\"}";
            return "{\"Store\":\"GooglePlay\",\"TransactionID\":" + Quote(product.transactionID) + ",\"Payload\":" + Quote(payload) + "}";
        }

        private static string Quote(string s)
        {
            StringBuilder sb = new StringBuilder("\"");
            foreach (char c in s ?? string.Empty)
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c < ' ') sb.AppendFormat("\\u{0:x4}", (int)c);
                else sb.Append(c);
            }
            return sb.Append('"').ToString();
        }
    }
}
