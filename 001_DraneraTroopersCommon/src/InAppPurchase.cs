/*
 * Plain settable record of one in-app purchase offer: product id, content type, gold amount, offer
 * configuration and USD price.
 */
namespace Dranera.Troopers.Common
{
    public class InAppPurchase
    {
        public string ProductId { get; set; }

        public InAppPurchaseContentType ContentType { get; set; }
        public int GoldContent { get; set; }

        public string OfferConfigurationId {
            get;
            set;
        }

        public decimal PriceUSD { get; set; }
    }
}
