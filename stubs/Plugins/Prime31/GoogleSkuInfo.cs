// Stand-in for Prime31 Google In-App Billing: a product's store listing.
namespace Prime31
{
    /// <summary>
    /// A product as the store lists it. This billing stand-in has no store listing, so only the product
    /// id is known: the texts and prices are empty.
    /// </summary>
    public class GoogleSkuInfo
    {
        internal GoogleSkuInfo(string productId)
        {
            this.productId = productId;
            title = string.Empty;
            description = string.Empty;
            price = string.Empty;
            priceCurrencyCode = string.Empty;
        }

        public string productId { get; private set; }

        public string title { get; private set; }

        public string description { get; private set; }

        public string price { get; private set; }

        public string priceCurrencyCode { get; private set; }

        public long priceAmountMicros { get; private set; }
    }
}
