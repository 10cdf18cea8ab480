/*
 * Gives the impact on soldier stats and attack stats of one equipment item at a given level and
 * rarity.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class EquipmentItemImpactConfig
    {
        public EquipmentItemName ItemName { get; set; }

        public int ItemLevel { get; set; }

        public Rarity ItemRarity { get; set; }

        public SoldierStatsImpact SoldierStatsImpact { get; set; }

        public AttackStatsImpact AttackStatsImpact { get; set; }
    }
}
