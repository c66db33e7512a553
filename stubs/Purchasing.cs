// Stand-in for the engine's in-app purchasing (UnityEngine.Purchasing, .Security): a billing
// service that is not rebuilt. Initialize answers OnInitialized with the builder's products and
// a price from the stand-in catalogue; a purchase answers unpaid (OnPurchaseFailed). Only a test's
// own call (StandInStore.PayForTests) makes it pay, with a receipt the validator accepts when the
// bundle identifier matches. No key is held or made.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelledPurchase, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) ids[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => ids.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => ids.GetEnumerator();
        internal string For(string store) => ids.TryGetValue(store, out var id) ? id : null;
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
        public ProductType type { get; internal set; }
    }
    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
    }
    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }
    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();
        public Product WithID(string id) => list.FirstOrDefault(p => p.definition.id == id);
        public Product[] all => list.ToArray();
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IPurchasingModule { }
    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule module, params IPurchasingModule[] more) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) => AddProduct(id, type, null);
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The store-specific id is always the GooglePlay entry of storeIDs, or the plain id
            // when there is none, on every platform. The real builder takes the entry for the
            // store the app is running on.
            products.Add(new ProductDefinition { id = id, type = type, storeSpecificId = storeIDs?.For(StandInStore.Name) ?? id });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers on the next frame, as the store does: OnInitialized with the products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.products);
            // Initialization here always succeeds and OnInitializeFailed is never called. The real
            // service can report a failure through it, such as no products being available.
            Engine.Later(() => listener.OnInitialized(store, store));
        }
    }

    /// <summary>The stand-in store: its catalogue of prices, and the test switch that makes it pay.</summary>
    public class StandInStore : IStoreController, IExtensionProvider
    {
        public const string Name = GooglePlay.Name;
        static readonly Dictionary<string, string> catalogue = new Dictionary<string, string>
        {
            { "unlock_full_game_v1", "$2.99" },
        };
        static bool paying;
        static int transactions;

        /// <summary>For a test's own call only: the store then takes the payment.</summary>
        public static void PayForTests(bool pay) => paying = pay;

        readonly IStoreListener listener;
        public ProductCollection products { get; } = new ProductCollection();

        internal StandInStore(IStoreListener listener, List<ProductDefinition> defs)
        {
            this.listener = listener;
            foreach (var d in defs)
                products.list.Add(new Product
                {
                    definition = d, availableToPurchase = catalogue.ContainsKey(d.storeSpecificId),
                    metadata = new ProductMetadata { localizedPriceString = catalogue.TryGetValue(d.storeSpecificId, out var p) ? p : "", isoCurrencyCode = "USD" }
                });
        }

        public void InitiatePurchase(string productId) => InitiatePurchase(products.WithID(productId));
        public void InitiatePurchase(Product product)
        {
            Engine.Later(() =>
            {
                if (!paying) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                product.transactionID = "T" + (++transactions);
                product.receipt = Receipt.Write(Application.bundleIdentifier, product.definition.storeSpecificId, product.transactionID, DateTime.UtcNow);
                // The ProcessPurchase result is not read, and ConfirmPendingPurchase below does
                // nothing. In the real service, a Pending result keeps the transaction open until
                // it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            });
        }
        public void ConfirmPendingPurchase(Product product) { }
        /// <summary>
        /// Every extension comes back as null here, IAppleExtensions included, unlike the real
        /// provider.
        /// </summary>
        public T GetExtension<T>() where T : IStoreExtension => default;
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    /// <summary>The stand-in store's receipt: bundle, product, transaction and date, tab-separated.</summary>
    internal class Receipt : IPurchaseReceipt
    {
        public string bundle;
        public string productID { get; set; }
        public DateTime purchaseDate { get; set; }
        public string transactionID { get; set; }
        internal static string Write(string bundle, string product, string transaction, DateTime date) =>
            string.Join("\t", bundle, product, transaction, date.Ticks.ToString());
        internal static Receipt Read(string text)
        {
            var parts = (text ?? "").Split('\t');
            if (parts.Length != 4 || !long.TryParse(parts[3], out var ticks)) throw new IAPSecurityException("Malformed receipt");
            return new Receipt { bundle = parts[0], productID = parts[1], transactionID = parts[2], purchaseDate = new DateTime(ticks) };
        }
    }

    public class CrossPlatformValidator
    {
        readonly string bundle;
        /// <summary>
        /// Both key arguments are ignored here and no signature is checked. The real validator
        /// verifies the receipt's signature with the Google Play public key and the Apple root
        /// certificate.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { bundle = appBundleId; }
        /// <summary>Accepts a stand-in store receipt for this bundle; refuses any other.</summary>
        public IPurchaseReceipt[] Validate(string receipt)
        {
            var r = Receipt.Read(receipt);
            if (r.bundle != bundle) throw new IAPSecurityException("Receipt is for another application");
            return new IPurchaseReceipt[] { r };
        }
    }

    /// <summary>Generated key holder; the stand-in holds no key.</summary>
    public static class GooglePlayTangle { public static byte[] Data() => new byte[0]; }
    /// <summary>Generated key holder; the stand-in holds no key.</summary>
    public static class AppleTangle { public static byte[] Data() => new byte[0]; }
}
