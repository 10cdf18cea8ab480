/*
 * Gives the impact on soldier stats and attack stats of one equipment set at a given level and
 * rarity.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class EquipmentSetImpactConfig
    {
        public EquipmentSetName SetName { get; set; }

        public int SetLevel { get; set; }

        public Rarity SetRarity { get; set; }

        public SoldierStatsImpact SoldierStatsImpact { get; set; }

        public AttackStatsImpact AttackStatsImpact { get; set; }
    }
}
