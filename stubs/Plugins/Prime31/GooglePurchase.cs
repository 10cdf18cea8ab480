// Stand-in for Prime31 Google In-App Billing: a purchase the billing service holds for the player.
namespace Prime31
{
    /// <summary>
    /// A bought product until it is consumed: its order, token, the purchase data as JSON and that
    /// data's signature.
    /// </summary>
    public class GooglePurchase
    {
        internal GooglePurchase(string productId, string orderId, string purchaseToken, string originalJson, string signature)
        {
            this.productId = productId;
            this.orderId = orderId;
            this.purchaseToken = purchaseToken;
            this.originalJson = originalJson;
            this.signature = signature;
        }

        public string productId { get; private set; }

        public string orderId { get; private set; }

        public string purchaseToken { get; private set; }

        public string originalJson { get; private set; }

        public string signature { get; private set; }
    }
}
