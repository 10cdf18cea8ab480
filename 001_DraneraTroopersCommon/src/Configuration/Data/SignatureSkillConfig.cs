/*
 * Binds a signature skill and its level to one combination of soldier rarity, class and
 * specialization; every field is a settable enum or int.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    using Troopers.Common;

    public class SignatureSkillConfig
    {
        public SkillName SkillName { get; set; }

        public int SkillLevel { get; set; }

        public Rarity SoldierRarity { get; set; }

        public SoldierClass SoldierClass { get; set; }

        public SoldierSpecialization SoldierSpecialization { get; set; }
    }
}
