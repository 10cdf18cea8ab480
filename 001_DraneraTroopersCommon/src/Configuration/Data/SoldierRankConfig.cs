/*
 * Pairs a soldier rank with a stat multiplier stored as a double.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    using Troopers.Common;

    public class SoldierRankConfig
    {
        public SoldierRank SoldierRank { get; set; }

        public double SoldierStatMultiplier { get; set; }
    }
}
