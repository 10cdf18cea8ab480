/*
 * One row giving the experience a soldier needs for a Level, per rarity and rank.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class SoldierLevelConfig
    {
        public int Level { get; set; }

        public Rarity SoldierRarity { get; set; }

        public SoldierRank SoldierRank { get; set; }

        public int RequiredExperience { get; set; }
    }
}
