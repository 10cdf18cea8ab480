/*
 * One row per rarity, class, specialization and stat, holding an integer base value plus a double
 * growth speed.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class SoldierStatConfig
    {
        public Rarity SoldierRarity { get; set; }

        public SoldierClass SoldierClass { get; set; }

        public SoldierSpecialization SoldierSpecialization { get; set; }

        public SoldierStat SoldierStat { get; set; }

        public int SoldierStatBaseValue { get; set; }

        public double SoldierStatGrowthSpeed { get; set; }
    }
}
