using System.Runtime.Serialization;
using System.Linq;
using System;

namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Contains attack stats.
    /// </summary>
    [DataContract]
    public sealed class AttackStats
    {
        /// <summary>
        /// Initializes a new instance of <see cref="AttackStats"/> class.
        /// </summary>
        /// <param name="critChance">Critical hit chance.</param>
        /// <param name="critMultiplier">Critical multiplier.</param>
        /// <param name="hitChance">Probability to hit.</param>
        /// <param name="minRange">Minimum damage.</param>
        /// <param name="maxRange">Maximal damage.</param>
        /// <param name="attackFactor">Damage multiplication factor.</param>
        /// <param name="ammoCapacity">The number of ammo.</param>
        /// <param name="burst">Burst of shots.</param>
        public AttackStats(
            double critChance,
            double critMultiplier,
            double hitChance,
            double minRange,
            double maxRange,
            double attackFactor,
            double ammoCapacity,
            double burst)
        {
            // Every stat is set here, so HasStat is true for all eight, even when a value passed
            // in is 0.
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
        /// Initializes a new instance of <see cref="AttackStats"/> class.
        /// </summary>
        private AttackStats()
        {
        }

        /// <summary>
        /// Gets an instance of <see cref="AttackStats"/> with no stat.
        /// </summary>
        public static AttackStats Empty
        {
            // Shared instance with every stat null. HasAnyStat is false and every getter returns
            // 0. No public member can change it.
            get { return emptyAttackStats; }
        }

        /// <summary>
        /// Gets a value indicating whether the stat exists.
        /// </summary>
        /// <param name="stat">The stat to check.</param>
        /// <returns>Returns true if attack stat exists.</returns>
        public bool HasStat(AttackStat stat)
        {
            // A stat counts as present when its backing value is non-null, so a stored 0 is still
            // present.
            return GetStatValue(stat).HasValue;
        }

        /// <summary>
        /// Checks if this instance has any attack stat set.
        /// </summary>
        /// <returns>Return true if there is at least one attack stat from <see cref="AttackStat"/> enumeration.</returns>
        public bool HasAnyStat()
        {
            // Lists each AttackStat member. A member missing from this chain is ignored by this
            // check.
            return HasStat(AttackStat.CritChance)
                || HasStat(AttackStat.CritMultiplier)
                || HasStat(AttackStat.HitChance)
                || HasStat(AttackStat.MinRange)
                || HasStat(AttackStat.MaxRange)
                || HasStat(AttackStat.AttackFactor)
                || HasStat(AttackStat.AmmoCapacity)
                || HasStat(AttackStat.Burst);
        }

        /// <summary>
        /// Gets critical hit chance.
        /// </summary>
        public double CritChance
        {
            // An absent stat reads as 0 here. Use HasStat to tell a stored 0 from a missing stat.
            get { return GetStatValueOrDefault(AttackStat.CritChance); }
        }

        /// <summary>
        /// Gets a critical multiplier.
        /// </summary>
        public double CritMultiplier
        {
            get { return GetStatValueOrDefault(AttackStat.CritMultiplier); }
        }

        /// <summary>
        /// Gets a probability to hit.
        /// </summary>
        public double HitChance
        {
            get { return GetStatValueOrDefault(AttackStat.HitChance); }
        }

        /// <summary>
        /// Gets the minimum damage.
        /// </summary>
        public double MinRange
        {
            get { return GetStatValueOrDefault(AttackStat.MinRange); }
        }

        /// <summary>
        /// Gets the maximal damage.
        /// </summary>
        public double MaxRange
        {
            get { return GetStatValueOrDefault(AttackStat.MaxRange); }
        }

        /// <summary>
        /// Gets a damage multiplication factor.
        /// </summary>
        public double AttackFactor
        {
            get { return GetStatValueOrDefault(AttackStat.AttackFactor); }
        }

        /// <summary>
        /// Gets the number of ammo in a magazine.
        /// </summary>
        public double AmmoCapacity
        {
            get { return GetStatValueOrDefault(AttackStat.AmmoCapacity); }
        }

        /// <summary>
        /// Gets a burst of shots.
        /// </summary>
        public double Burst
        {
            get { return GetStatValueOrDefault(AttackStat.Burst); }
        }

        /// <summary>
        /// Gets a stat with the specified <see cref="AttackStat"/>.
        /// </summary>
        /// <param name="stat">The <see cref="AttackStat"/> of the stat to get.</param>
        /// <returns>The value of attack stat.</returns>
        public double this[AttackStat stat]
        {
            get { return GetStatValueOrDefault(stat); }
        }

        /// <summary>
        /// These nullable members are what gets serialized. Null marks an absent stat, which the
        /// public getters turn into 0.
        /// </summary>
        [DataMember]
        private double? CritChanceValue { get; set; }

        [DataMember]
        private double? CritMultiplierValue { get; set; }

        [DataMember]
        private double? HitChanceValue { get; set; }

        [DataMember]
        private double? MinRangeValue { get; set; }

        [DataMember]
        private double? MaxRangeValue { get; set; }

        [DataMember]
        private double? AttackFactorValue { get; set; }

        [DataMember]
        private double? AmmoCapacityValue { get; set; }

        [DataMember]
        private double? BurstValue { get; set; }

        private double GetStatValueOrDefault(AttackStat stat)
        {
            // GetValueOrDefault turns null into 0.0.
            return GetStatValue(stat).GetValueOrDefault();
        }

        /// <summary>
        /// Maps each AttackStat to its backing value. A new enum member needs a case here, or every
        /// read of it throws.
        /// </summary>
        private double? GetStatValue(AttackStat stat)
        {
            switch (stat)
            {
                case AttackStat.CritChance:
                    return CritChanceValue;
                case AttackStat.CritMultiplier:
                    return CritMultiplierValue;
                case AttackStat.HitChance:
                    return HitChanceValue;
                case AttackStat.MinRange:
                    return MinRangeValue;
                case AttackStat.MaxRange:
                    return MaxRangeValue;
                case AttackStat.AttackFactor:
                    return AttackFactorValue;
                case AttackStat.AmmoCapacity:
                    return AmmoCapacityValue;
                case AttackStat.Burst:
                    return BurstValue;
                case AttackStat.Attack:
                case AttackStat.AttackCooldown:
                case AttackStat.AttackRange:
                case AttackStat.AttackType:
                case AttackStat.Clip:
                case AttackStat.CriticalDamage:
                case AttackStat.Damage:
                case AttackStat.Movement:
                    return null;
                default:
                    // Undefined enum values, such as cast integers, throw here, including through
                    // HasStat, HasAnyStat and the indexer.
                    throw new NotImplementedException(string.Format("The attack stat {0} is not supported.", stat));
            }
        }

        /// <summary>
        /// Built with the parameterless constructor, so all stats stay null.
        /// </summary>
        private static readonly AttackStats emptyAttackStats = new AttackStats();
    }
}
