/*
 * Defines a synergy skill at a level for one soldier profile of rarity, class and specialization.
 * The three Friendly fields give a second profile of the same three parts.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    using Troopers.Common;

    public class SynergySkillConfig
    {
        public SkillName SkillName { get; set; }

        public int SkillLevel { get; set; }

        public Rarity SoldierRarity { get; set; }

        public SoldierClass SoldierClass { get; set; }

        public SoldierSpecialization SoldierSpecialization { get; set; }

        public Rarity FriendlySoldierRarity { get; set; }

        public SoldierClass FriendlySoldierClass { get; set; }

        public SoldierSpecialization FriendlySoldierSpecialization { get; set; }
    }
}
