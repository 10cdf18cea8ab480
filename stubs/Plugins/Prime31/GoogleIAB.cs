// Stand-in for Prime31 Google In-App Billing: billing that takes no payment. A purchase is answered
// as cancelled (the store says so on screen), unless a test has set TestPurchasesSucceed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Prime31
{
    /// <summary>
    /// The billing calls; each answers through a GoogleIABManager event before it returns (init afterwards,
    /// through the plug-in's manager object, as the store's service does). The player
    /// owns a bought product until it is consumed, and the inventory query reports what is owned.
    /// </summary>
    public static class GoogleIAB
    {
        private const int UserCanceledResponse = 1;
        private const int BillingUnavailableResponse = 3;
        private const int ItemAlreadyOwnedResponse = 7;

        private static readonly List<GooglePurchase> OwnedPurchases = new List<GooglePurchase>();
        private static bool isInitialized;
        private static int orderCount;

        /// <summary>
        /// For tests only: when set, a purchase goes through (unsigned) instead of being cancelled.
        /// Nothing in the client or the host sets it.
        /// </summary>
        public static bool TestPurchasesSucceed { get; set; }

        public static void init(string publicKey)
        {
            isInitialized = true;
            GoogleIABLifetime.Begin();
        }

        /// <summary>
        /// Answers the products asked for, listed by id only, and the purchases the player owns.
        /// </summary>
        public static void queryInventory(string[] skus)
        {
            if (!isInitialized)
            {
                GoogleIABManager.OnQueryInventoryFailed("Billing is not initialised.");
                return;
            }

            var listings = skus.Select(sku => new GoogleSkuInfo(sku)).ToList();
            GoogleIABManager.OnQueryInventorySucceeded(OwnedPurchases.ToList(), listings);
        }

        public static void purchaseProduct(string sku)
        {
            if (!isInitialized)
            {
                GoogleIABManager.OnPurchaseFailed("Billing is not initialised.", BillingUnavailableResponse);
            }
            else if (OwnedPurchases.Any(p => p.productId == sku))
            {
                GoogleIABManager.OnPurchaseFailed("Item already owned: " + sku, ItemAlreadyOwnedResponse);
            }
            else if (!TestPurchasesSucceed)
            {
                GoogleIABStoreMessage.Show("Purchase not paid: billing takes no payment here.");
                GoogleIABManager.OnPurchaseFailed("Purchase not paid: billing takes no payment here.", UserCanceledResponse);
            }
            else
            {
                GooglePurchase purchase = CreatePurchase(sku);
                OwnedPurchases.Add(purchase);
                GoogleIABManager.OnPurchaseSucceeded(purchase);
            }
        }

        public static void consumeProduct(string sku)
        {
            GooglePurchase purchase = OwnedPurchases.FirstOrDefault(p => p.productId == sku);
            if (purchase == null)
            {
                GoogleIABManager.OnConsumePurchaseFailed("Item not owned: " + sku);
                return;
            }

            OwnedPurchases.Remove(purchase);
            GoogleIABManager.OnConsumePurchaseSucceeded(purchase);
        }

        private static GooglePurchase CreatePurchase(string sku)
        {
            orderCount++;
            string orderId = string.Format("GPA.0000-0000-0000-{0:D5}", orderCount);
            string token = Guid.NewGuid().ToString("N");
            string json = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                { "orderId", orderId },
                { "productId", sku },
                { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
                { "purchaseState", 0 },
                { "purchaseToken", token }
            });

            // No signing key exists here, so the purchase data is unsigned.
            return new GooglePurchase(sku, orderId, token, json, string.Empty);
        }
    }
}
