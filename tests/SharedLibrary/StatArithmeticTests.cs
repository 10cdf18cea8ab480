/*
 * Checks the stat arithmetic of SoldierStatsImpact and StatImpact, and the level-based impacts
 * that a SignatureSkillImpactConfig builds from linear expressions. Impacts combine by multiplying
 * their multipliers and summing their additions. Apply adds before it multiplies.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration.Data;
using Xunit;

namespace Troopers.Tests.SharedLibrary
{
    using SoldierStats = Dranera.Troopers.Common.SoldierStats;

    /// <summary>
    /// L5: stat impacts combined, undone and applied, and impacts read from level expressions.
    /// </summary>
    public class StatArithmeticTests
    {
        [Fact]
        public void ImpactsCombineAndApplyTheAdditionBeforeTheMultiplier()
        {
            // The arguments run MaxHealth, Attack, Defense, Speed, Dodge, and a StatImpact is
            // (multiplier, addition). A null leaves that stat without an impact.
            var equipment = new SoldierStatsImpact(null, new StatImpact(1.5, 2), null, null, new StatImpact(1, 5));
            var skill = new SoldierStatsImpact(new StatImpact(2, 0), new StatImpact(2, 3), null, null, null);

            SoldierStatsImpact total = SoldierStatsImpact.Add(equipment, skill);
            SoldierStats stats = total.Apply(new SoldierStats(100, 10, 7, 4, 1));

            // Attack combines to a multiplier of 1.5 × 2 = 3 and an addition of 2 + 3 = 5, so 10
            // becomes (10 + 5) × 3 = 45. MaxHealth gives 100 × 2 = 200, and Dodge gives 1 + 5 = 6.
            Assert.Equal(new[] { 200, 45, 7, 4, 6 }, new[] { stats.MaxHealth, stats.Attack, stats.Defense, stats.Speed, stats.Dodge });
            // Subtracting divides the multiplier and takes away the addition: 3 / 2 = 1.5 and 5 -
            // 3 = 2, which is the equipment's own impact.
            StatImpact withoutSkill = StatImpact.Subtract(total.Attack, skill.Attack);
            Assert.Equal(1.5, withoutSkill.Multiplier, 10);
            Assert.Equal(2, withoutSkill.Addition, 10);
            Assert.True(total.Defense.IsEmpty);
        }

        [Fact]
        public void SignatureSkillImpactIsCalculatedAtItsParametersLevel()
        {
            var config = new SignatureSkillImpactConfig();
            // Each LinearParameterExpression is evaluated at the level. At level 2 that gives a
            // multiplier of 1 + 0.1 × 2 = 1.2 and an addition of 0 + 2 × 2 = 4.
            config.SoldierStatExpressions.Add(SoldierStat.Attack, new StatImpactExpression(new LinearParameterExpression(1, 0.1), new LinearParameterExpression(0, 2)));
            config.AttackStatExpressions.Add(AttackStat.AttackFactor, new StatImpactExpression(new LinearParameterExpression(1, 0.5), new LinearParameterExpression(0, 0)));

            StatImpact attack = config.GetSoldierStatsImpact(2).Attack;
            // The attack factor's multiplier at level 2 is 1 + 0.5 × 2 = 2. Applied to the base
            // factor of 1.5 it gives 3, and stats with no expression pass through unchanged.
            AttackStats weapon = config.GetAttackStatsImpact(2).Apply(new AttackStats(0.1, 2, 0.8, 10, 20, 1.5, 30, 3));

            Assert.Equal(1.2, attack.Multiplier, 10);
            Assert.Equal(4, attack.Addition, 10);
            Assert.Equal(3, weapon.AttackFactor, 10);
            Assert.Equal(new[] { 0.1, 2, 0.8, 10, 20, 30, 3 }, new[] { weapon.CritChance, weapon.CritMultiplier, weapon.HitChance, weapon.MinRange, weapon.MaxRange, weapon.AmmoCapacity, weapon.Burst });
        }
    }
}
