// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service. The store knows the
// products and prices that the host's part registers, as a store's console would hold them.
// Every purchase answers unpaid; only a test's own call to SetPurchasesPaid makes it pay.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        public string productId;

        public class IAPButtonStoreManager
        {
            public static IAPButtonStoreManager Instance { get; private set; } = new IAPButtonStoreManager();

            public StoreController StoreController { get; } = new StoreController();

            internal static void Reset() { Instance = new IAPButtonStoreManager(); }
        }
    }

    public class StoreController
    {
        bool paid;

        public ProductCollection products { get; } = new ProductCollection();

        /// <summary>Host's part: a product the store sells, at a price in a currency.</summary>
        public void RegisterProduct(string id, decimal price, string currencyCode)
        {
            string priceString = price.ToString("0.00", CultureInfo.InvariantCulture) + " " + currencyCode;
            products.byId[id] = new Product { metadata = new ProductMetadata { localizedPriceString = priceString } };
        }

        /// <summary>For tests only: purchases of known products answer paid.</summary>
        public void SetPurchasesPaid(bool value) { paid = value; }

        /// <summary>Answers whether the product was paid for.</summary>
        public void InitiatePurchase(string productId, Action<bool> onResult)
        {
            onResult(products.WithID(productId) != null && paid);
        }
    }

    public class ProductCollection
    {
        internal readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

        public Product WithID(string id) { return id != null && byId.TryGetValue(id, out Product p) ? p : null; }
    }

    public class Product
    {
        public ProductMetadata metadata;
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
    }
}
