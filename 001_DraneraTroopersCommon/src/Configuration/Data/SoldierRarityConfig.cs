/*
 * Pairs a soldier rarity with its signature skill parameter upgrade value.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    using Troopers.Common;

    public class SoldierRarityConfig
    {
        public Rarity SoldierRarity { get; set; }
        public int SignatureSkillParametersUpgradeValue { get; set; }
    }
}
