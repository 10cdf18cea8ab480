/*
 * Pairs a chest name and tier with its sale price.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class ChestSaleSlotConfig
    {
        public ChestName ChestName { get; set; }

        public ChestTier ChestTier { get; set; }

        public Price Price { get; set; }
    }
}
