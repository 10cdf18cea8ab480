using System.Runtime.Serialization;
using System.Linq;
using Dranera.Troopers.Common.Utils;
using System;

namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Contains a modification for attack stats.
    /// </summary>
    [DataContract]
    public sealed class AttackStatsImpact
    {
        /// <summary>
        /// Initializes a new instance of <see cref="AttackStatsImpact"/> class.
        /// </summary>
        /// <param name="critChance">The required critical hit chance modification.</param>
        /// <param name="critMultiplier">The required critical multiplier modification.</param>
        /// <param name="hitChance">The required probability to hit modification.</param>
        /// <param name="minRange">The required minimum damage modification.</param>
        /// <param name="maxRange">The required maximal damage modification.</param>
        /// <param name="attackFactor">The required damage multiplication factor modification.</param>
        /// <param name="ammoCapacity">The required form factor modification.</param>
        /// <param name="burst">The required burst of shots modification.</param>
        public AttackStatsImpact(
            StatImpact critChance,
            StatImpact critMultiplier,
            StatImpact hitChance,
            StatImpact minRange,
            StatImpact maxRange,
            StatImpact attackFactor,
            StatImpact ammoCapacity,
            StatImpact burst)
        {
            // Null arguments are stored as given. GetStatImpact replaces a null with
            // StatImpact.Empty when it is read.
            CritChanceValue = critChance;
            CritMultiplierValue = critMultiplier;
            HitChanceValue = hitChance;
            MinRangeValue = minRange;
            MaxRangeValue = maxRange;
            AttackFactorValue = attackFactor;
            AmmoCapacityValue = ammoCapacity;
            BurstValue = burst;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="AttackStatsImpact"/> class.
        /// </summary>
        private AttackStatsImpact()
        {
        }

        /// <summary>
        /// Gets an instance of <see cref="AttackStats"/> with no stat.
        /// </summary>
        public static AttackStatsImpact Empty
        {
            // Shared instance whose impacts are all null, so every getter returns
            // StatImpact.Empty.
            get { return emptyAttackStatImpacts; }
        }

        /// <summary>
        /// Gets a stat impact of critical hit chance.
        /// </summary>
        public StatImpact CritChance
        {
            // Never null: a missing impact reads as StatImpact.Empty.
            get { return GetStatImpact(AttackStat.CritChance); }
        }

        /// <summary>
        /// Gets a stat impact of critical multiplier.
        /// </summary>
        public StatImpact CritMultiplier
        {
            get { return GetStatImpact(AttackStat.CritMultiplier); }
        }

        /// <summary>
        /// Gets a stat impact of probability to hit.
        /// </summary>
        public StatImpact HitChance
        {
            get { return GetStatImpact(AttackStat.HitChance); }
        }

        /// <summary>
        /// Gets a stat impact of minimum damage.
        /// </summary>
        public StatImpact MinRange
        {
            get { return GetStatImpact(AttackStat.MinRange); }
        }

        /// <summary>
        /// Gets a stat impact of maximal damage.
        /// </summary>
        public StatImpact MaxRange
        {
            get { return GetStatImpact(AttackStat.MaxRange); }
        }

        /// <summary>
        /// Gets a stat impact of damage multiplication factor.
        /// </summary>
        public StatImpact AttackFactor
        {
            get { return GetStatImpact(AttackStat.AttackFactor); }
        }

        /// <summary>
        /// Gets a stat impact of the amount ammo.
        /// </summary>
        public StatImpact AmmoCapacity
        {
            get { return GetStatImpact(AttackStat.AmmoCapacity); }
        }

        /// <summary>
        /// Gets a stat impact of burst of shots.
        /// </summary>
        public StatImpact Burst
        {
            get { return GetStatImpact(AttackStat.Burst); }
        }

        /// <summary>
        /// Gets a stat impact with the specified <see cref="AttackStat"/>.
        /// </summary>
        /// <param name="stat">The <see cref="AttackStat"/> of the stat impact to get.</param>
        /// <returns>The instance of <see cref="StatImpact"/> corresponding <see cref="AttackStat"/>.</returns>
        public StatImpact this[AttackStat stat]
        {
            get { return GetStatImpact(stat); }
        }

        /// <summary>
        /// Adds two instances of <see cref="AttackStatsImpact"/> and returns the sum.
        /// </summary>
        /// <param name="first">The first instance of <see cref="AttackStatsImpact"/> to add.</param>
        /// <param name="second">The second instance of <see cref="AttackStatsImpact"/> to add.</param>
        /// <returns>A <see cref="AttackStatsImpact"/> that is the sum of the values.</returns>
        public static AttackStatsImpact Add(AttackStatsImpact first, AttackStatsImpact second)
        {
            // Both operands are checked for null here before they are passed to Sum.
            AssertUtils.NotNull(first, "first");
            AssertUtils.NotNull(second, "second");

            return Sum(first, second);
        }

        /// <summary>
        /// Sums the specified instances of <see cref="AttackStatsImpact"/>.
        /// </summary>
        /// <param name="attackStatsImpacts">The instances of <see cref="AttackStatsImpact"/> to sum.</param>
        /// <returns>A <see cref="AttackStatsImpact"/> that is the sum of the values.</returns>
        public static AttackStatsImpact Sum(params AttackStatsImpact[] attackStatsImpacts)
        {
            // Each stat is summed separately across all impacts. The getters supply
            // StatImpact.Empty for unset stats, so no element contributes a null.
            StatImpact critChanceSum = attackStatsImpacts.Sum(item => item.CritChance);
            StatImpact critMultiplierSum = attackStatsImpacts.Sum(item => item.CritMultiplier);
            StatImpact hitChanceSum = attackStatsImpacts.Sum(item => item.HitChance);
            StatImpact minRangeSum = attackStatsImpacts.Sum(item => item.MinRange);
            StatImpact maxRangeSum = attackStatsImpacts.Sum(item => item.MaxRange);
            StatImpact attackFactorSum = attackStatsImpacts.Sum(item => item.AttackFactor);
            StatImpact ammoCapacitySum = attackStatsImpacts.Sum(item => item.AmmoCapacity);
            StatImpact burstSum = attackStatsImpacts.Sum(item => item.Burst);

            // Every stat of the result is set, even where none of the inputs had one.
            return new AttackStatsImpact(critChanceSum, critMultiplierSum, hitChanceSum, minRangeSum, maxRangeSum, attackFactorSum, ammoCapacitySum, burstSum);
        }

        /// <summary>
        /// Applies the stat impact to the supplied stats and returns new stats.
        /// </summary>
        /// <param name="stats">The attack stats.</param>
        /// <returns>Returns the new attack stats.</returns>
        public AttackStats Apply(AttackStats stats)
        {
            // Builds a new AttackStats and leaves the input unchanged. Absent input stats are read
            // as 0 before the impact applies. All eight result stats are set, so HasStat becomes
            // true for stats the input lacked.
            return new AttackStats(
                CritChance.Apply(stats.CritChance),
                CritMultiplier.Apply(stats.CritMultiplier),
                HitChance.Apply(stats.HitChance),
                MinRange.Apply(stats.MinRange),
                MaxRange.Apply(stats.MaxRange),
                AttackFactor.Apply(stats.AttackFactor),
                AmmoCapacity.Apply(stats.AmmoCapacity),
                Burst.Apply(stats.Burst));
        }

        /// <summary>
        /// These members are what gets serialized. Null means no impact for that stat.
        /// </summary>
        [DataMember]
        private StatImpact CritChanceValue { get; set; }

        [DataMember]
        private StatImpact CritMultiplierValue { get; set; }

        [DataMember]
        private StatImpact HitChanceValue { get; set; }

        [DataMember]
        private StatImpact MinRangeValue { get; set; }

        [DataMember]
        private StatImpact MaxRangeValue { get; set; }

        [DataMember]
        private StatImpact AttackFactorValue { get; set; }

        [DataMember]
        private StatImpact AmmoCapacityValue { get; set; }

        [DataMember]
        private StatImpact BurstValue { get; set; }

        /// <summary>
        /// Mirrors AttackStats.GetStatValue. Both switches must cover every AttackStat member.
        /// </summary>
        private StatImpact GetStatImpact(AttackStat stat)
        {
            StatImpact result;
            switch (stat)
            {
                case AttackStat.CritChance:
                    result = CritChanceValue;
                    break;
                case AttackStat.CritMultiplier:
                    result = CritMultiplierValue;
                    break;
                case AttackStat.HitChance:
                    result = HitChanceValue;
                    break;
                case AttackStat.MinRange:
                    result = MinRangeValue;
                    break;
                case AttackStat.MaxRange:
                    result = MaxRangeValue;
                    break;
                case AttackStat.AttackFactor:
                    result = AttackFactorValue;
                    break;
                case AttackStat.AmmoCapacity:
                    result = AmmoCapacityValue;
                    break;
                case AttackStat.Burst:
                    result = BurstValue;
                    break;
                case AttackStat.Attack:
                case AttackStat.AttackCooldown:
                case AttackStat.AttackRange:
                case AttackStat.AttackType:
                case AttackStat.Clip:
                case AttackStat.CriticalDamage:
                case AttackStat.Damage:
                case AttackStat.Movement:
                    result = null;
                    break;
                default:
                    // Undefined enum values throw instead of yielding an empty impact.
                    throw new NotImplementedException(string.Format("The attack stat {0} is not supported.", stat));
            }

            // Null backing values are replaced, so callers never receive null.
            return result ?? StatImpact.Empty;
        }

        /// <summary>
        /// The parameterless constructor leaves every impact null.
        /// </summary>
        private static readonly AttackStatsImpact emptyAttackStatImpacts = new AttackStatsImpact();
    }
}
