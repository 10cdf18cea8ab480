/*
 * Pairs a skill name and level with an attack type and the attack stats it uses.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class AttackSkillConfig
    {
        public SkillName SkillName { get; set; }

        public int SkillLevel { get; set; }

        public AttackType AttackType { get; set; }

        public AttackStats AttackStats { get; set; }
    }
}
