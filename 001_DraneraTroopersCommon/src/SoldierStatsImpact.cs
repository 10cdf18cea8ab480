/*
 * Immutable bundle of one StatImpact per soldier stat, stored in nullable data-contract members.
 * GetStatImpact returns StatImpact.Empty (multiplier 1, addition 0) for any unset member, so a
 * missing impact leaves its stat unchanged. Add and Sum combine several bundles stat by stat into
 * a new bundle, and Apply turns a SoldierStats into a new SoldierStats by running each stat's
 * impact over the matching value. Empty is one shared instance with all members unset.
 */
using System;
using System.Runtime.Serialization;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents the impact of all soldier's stats.
    /// </summary>
    /// <remarks>It's immmutable so it's thread safe.</remarks>
    [DataContract]
    public sealed class SoldierStatsImpact
    {
        /// <summary>
        /// Every getter of this shared instance returns StatImpact.Empty.
        /// </summary>
        private static readonly SoldierStatsImpact emptySoldierStats = new SoldierStatsImpact();

        /// <summary>
        /// Null arguments are accepted and later read as StatImpact.Empty.
        /// </summary>
        public SoldierStatsImpact(StatImpact maxHealth, StatImpact attack, StatImpact defense, StatImpact speed, StatImpact dodge)
        {
            this.MaxHealthValue = maxHealth;
            this.AttackValue = attack;
            this.DefenseValue = defense;
            this.SpeedValue = speed;
            this.DodgeValue = dodge;
        }

        private SoldierStatsImpact()
        {
        }

        public static SoldierStatsImpact Empty
        {
            get
            {
                return emptySoldierStats;
            }
        }

        public StatImpact MaxHealth
        {
            get
            {
                return this.GetStatImpact(SoldierStat.MaxHealth);
            }
        }

        public StatImpact Attack
        {
            get
            {
                return this.GetStatImpact(SoldierStat.Attack);
            }
        }

        public StatImpact Defense
        {
            get
            {
                return this.GetStatImpact(SoldierStat.Defense);
            }
        }

        public StatImpact Speed
        {
            get
            {
                return this.GetStatImpact(SoldierStat.Speed);
            }
        }

        public StatImpact Dodge
        {
            get
            {
                return this.GetStatImpact(SoldierStat.Dodge);
            }
        }

        public StatImpact this[SoldierStat stat]
        {
            get
            {
                return this.GetStatImpact(stat);
            }
        }

        /// <summary>
        /// Both inputs are checked for null here, then combined through Sum.
        /// </summary>
        public static SoldierStatsImpact Add(SoldierStatsImpact first, SoldierStatsImpact second)
        {
            AssertUtils.NotNull(first, "first");
            AssertUtils.NotNull(second, "second");

            return Sum(first, second);
        }

        /// <summary>
        /// Each stat's impacts are aggregated across all inputs with a Sum over the array,
        /// producing a fresh bundle; the array items are not null-checked here.
        /// </summary>
        public static SoldierStatsImpact Sum(params SoldierStatsImpact[] soldierStatsImpacts)
        {
            var sumMaxHealth = soldierStatsImpacts.Sum(item => item.MaxHealth);
            var sumAttack = soldierStatsImpacts.Sum(item => item.Attack);
            var sumDefense = soldierStatsImpacts.Sum(item => item.Defense);
            var sumSpeed = soldierStatsImpacts.Sum(item => item.Speed);
            var sumDodge = soldierStatsImpacts.Sum(item => item.Dodge);

            return new SoldierStatsImpact(sumMaxHealth, sumAttack, sumDefense, sumSpeed, sumDodge);
        }

        /// <summary>
        /// stats is dereferenced directly and must not be null. Each stat uses the int overload of
        /// StatImpact.Apply, which rounds; e.g. MaxHealth impact (1.5, 10) on 100 gives 1.5 * 110 =
        /// 165.
        /// </summary>
        public SoldierStats Apply(SoldierStats stats)
        {
            return new SoldierStats(this.MaxHealth.Apply(stats.MaxHealth), this.Attack.Apply(stats.Attack), this.Defense.Apply(stats.Defense), this.Speed.Apply(stats.Speed), this.Dodge.Apply(stats.Dodge));
        }

        /// <summary>
        /// Private data-contract members; null means no impact for that stat.
        /// </summary>
        [DataMember]
        private StatImpact MaxHealthValue { get; set; }

        [DataMember]
        private StatImpact AttackValue { get; set; }

        [DataMember]
        private StatImpact DefenseValue { get; set; }

        [DataMember]
        private StatImpact SpeedValue { get; set; }

        [DataMember]
        private StatImpact DodgeValue { get; set; }

        private StatImpact GetStatImpact(SoldierStat stat)
        {
            StatImpact result;

            switch (stat)
            {
                case SoldierStat.MaxHealth:
                    result = this.MaxHealthValue;
                    break;
                case SoldierStat.Attack:
                    result = this.AttackValue;
                    break;
                case SoldierStat.Defense:
                    result = this.DefenseValue;
                    break;
                case SoldierStat.Speed:
                    result = this.SpeedValue;
                    break;
                case SoldierStat.Dodge:
                    result = this.DodgeValue;
                    break;
                default:
                    throw new NotImplementedException(string.Format("The soldier's stat {0} is not supported.", stat));
            }

            // An unset member is replaced by StatImpact.Empty, so callers never receive null.
            return result != null ? result : StatImpact.Empty;
        }
    }
}
