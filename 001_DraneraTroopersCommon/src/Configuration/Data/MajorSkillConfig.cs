/*
 * Assigns a skill and its level to a soldier defined by rarity, class, specialization and rank.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class MajorSkillConfig
    {
        public SkillName SkillName { get; set; }

        public int SkillLevel { get; set; }

        public Rarity SoldierRarity { get; set; }

        public SoldierClass SoldierClass { get; set; }

        public SoldierSpecialization SoldierSpecialization { get; set; }

        public SoldierRank SoldierRank { get; set; }
    }
}
