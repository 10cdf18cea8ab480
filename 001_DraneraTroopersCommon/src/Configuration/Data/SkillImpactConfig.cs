/*
 * Gives the impact on soldier stats and attack stats of a skill at one level.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class SkillImpactConfig
    {
        public SkillName SkillName { get; set; }

        public int SkillLevel { get; set; }

        public SoldierStatsImpact SoldierStatsImpact { get; set; }

        public AttackStatsImpact AttackStatsImpact { get; set; }
    }
}
