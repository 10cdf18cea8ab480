/*
 * Pairs a draft card name with its sale price.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class DraftCardSaleSlotConfig
    {
        public DraftCardName CardName { get; set; }

        public Price CardPrice { get; set; }
    }
}
