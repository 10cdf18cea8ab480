/*
 * Turns a skill's per-stat expressions into stat modifiers for a given parameters level. Each
 * public getter asks for a fixed set of stats and bundles the results into one impact object. A
 * stat that has an expression yields a StatImpact built from its evaluated multiplier and
 * addition. Any stat without one yields StatImpact.Empty.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class SignatureSkillImpactConfig
    {
        /// <summary>
        /// Both maps are created here and have private setters, so the lookups below never meet a
        /// null dictionary; entries are added through the dictionaries themselves.
        /// </summary>
        public SignatureSkillImpactConfig()
        {
            SoldierStatExpressions = new Dictionary<SoldierStat, StatImpactExpression>();
            AttackStatExpressions = new Dictionary<AttackStat, StatImpactExpression>();
        }

        public SkillName SkillName { get; set; }

        public int SkillLevel { get; set; }

        public IDictionary<SoldierStat, StatImpactExpression> SoldierStatExpressions { get; private set; }

        public IDictionary<AttackStat, StatImpactExpression> AttackStatExpressions { get; private set; }

        /// <summary>
        /// Covers exactly five soldier stats, in the order the SoldierStatsImpact constructor takes
        /// them; any other key in SoldierStatExpressions is never read here.
        /// </summary>
        public SoldierStatsImpact GetSoldierStatsImpact(int parametersLevel)
        {
            var maxHealth = CreateSoldierStatImpact(SoldierStat.MaxHealth, parametersLevel);
            var attack = CreateSoldierStatImpact(SoldierStat.Attack, parametersLevel);
            var defense = CreateSoldierStatImpact(SoldierStat.Defense, parametersLevel);
            var speed = CreateSoldierStatImpact(SoldierStat.Speed, parametersLevel);
            var dodge = CreateSoldierStatImpact(SoldierStat.Dodge, parametersLevel);

            return new SoldierStatsImpact(maxHealth, attack, defense, speed, dodge);
        }

        /// <summary>
        /// Covers eight attack stats, each evaluated at the same parametersLevel; the AttackFactor
        /// result is passed as the sixth constructor argument.
        /// </summary>
        public AttackStatsImpact GetAttackStatsImpact(int parametersLevel)
        {
            var critChance = CreateAttackStatImpact(AttackStat.CritChance, parametersLevel);
            var critMultiplier = CreateAttackStatImpact(AttackStat.CritMultiplier, parametersLevel);
            var hitChance = CreateAttackStatImpact(AttackStat.HitChance, parametersLevel);
            var minRange = CreateAttackStatImpact(AttackStat.MinRange, parametersLevel);
            var maxRange = CreateAttackStatImpact(AttackStat.MaxRange, parametersLevel);
            var spread = CreateAttackStatImpact(AttackStat.AttackFactor, parametersLevel);
            var ammoCapacity = CreateAttackStatImpact(AttackStat.AmmoCapacity, parametersLevel);
            var burst = CreateAttackStatImpact(AttackStat.Burst, parametersLevel);

            return new AttackStatsImpact(critChance, critMultiplier, hitChance, minRange, maxRange, spread, ammoCapacity, burst);
        }

        /// <summary>
        /// Evaluates the multiplier and the addition expression at the same level; for example, if
        /// they yield 1.1 and 5 at level 3, the result is StatImpact(1.1, 5).
        /// </summary>
        private StatImpact CreateSoldierStatImpact(SoldierStat soldierStat, int parametersLevel)
        {
            if (SoldierStatExpressions.ContainsKey(soldierStat))
            {
                return new StatImpact(SoldierStatExpressions[soldierStat].Multiplier.Calculate(parametersLevel), 
                                      SoldierStatExpressions[soldierStat].Addition.Calculate(parametersLevel));
            }

            // A missing stat is not an error: it contributes the neutral empty impact.
            return StatImpact.Empty;
        }

        private StatImpact CreateAttackStatImpact(AttackStat attackStat, int parametersLevel)
        {
            if (AttackStatExpressions.ContainsKey(attackStat))
            {
                return new StatImpact(AttackStatExpressions[attackStat].Multiplier.Calculate(parametersLevel), 
                                      AttackStatExpressions[attackStat].Addition.Calculate(parametersLevel));
            }

            return StatImpact.Empty;
        }
    }
}
