// Stand-in for Prime31 Google In-App Billing: the events that answer GoogleIAB's calls.
using System;
using System.Collections.Generic;

namespace Prime31
{
    /// <summary>
    /// Raises the billing results; GoogleIAB raises each one before its call returns, init's afterwards.
    /// </summary>
    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;

        /// <summary>
        /// No method of this stub raises this event, so its handlers are never called, unlike
        /// Prime31, which raises it when the device's billing service reports that billing is
        /// unsupported.
        /// </summary>
        public static event Action<string> billingNotSupportedEvent;

        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;

        public static event Action<string> queryInventoryFailedEvent;

        public static event Action<GooglePurchase> purchaseSucceededEvent;

        /// <summary>
        /// The message and the billing response code (1: cancelled by the user).
        /// </summary>
        public static event Action<string, int> purchaseFailedEvent;

        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;

        public static event Action<string> consumePurchaseFailedEvent;

        /// <summary>The app has quit: nobody listens any more.</summary>
        internal static void RemoveHandlers()
        {
            billingSupportedEvent = null;
            billingNotSupportedEvent = null;
            queryInventorySucceededEvent = null;
            queryInventoryFailedEvent = null;
            purchaseSucceededEvent = null;
            purchaseFailedEvent = null;
            consumePurchaseSucceededEvent = null;
            consumePurchaseFailedEvent = null;
        }

        internal static void OnBillingSupported()
        {
            Action handler = billingSupportedEvent;
            if (handler != null)
            {
                handler();
            }
        }

        internal static void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            Action<List<GooglePurchase>, List<GoogleSkuInfo>> handler = queryInventorySucceededEvent;
            if (handler != null)
            {
                handler(purchases, skus);
            }
        }

        internal static void OnQueryInventoryFailed(string error)
        {
            Raise(queryInventoryFailedEvent, error);
        }

        internal static void OnPurchaseSucceeded(GooglePurchase purchase)
        {
            Raise(purchaseSucceededEvent, purchase);
        }

        internal static void OnPurchaseFailed(string error, int response)
        {
            Action<string, int> handler = purchaseFailedEvent;
            if (handler != null)
            {
                handler(error, response);
            }
        }

        internal static void OnConsumePurchaseSucceeded(GooglePurchase purchase)
        {
            Raise(consumePurchaseSucceededEvent, purchase);
        }

        internal static void OnConsumePurchaseFailed(string error)
        {
            Raise(consumePurchaseFailedEvent, error);
        }

        private static void Raise<T>(Action<T> handler, T argument)
        {
            if (handler != null)
            {
                handler(argument);
            }
        }
    }
}
