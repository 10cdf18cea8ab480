/*
 * Immutable set of five soldier stats held in nullable data-contract members. Every public getter,
 * including the indexer, goes through GetStatValueOrDefault, which turns an unset stat into 0.
 * Empty is one shared instance whose members are all unset, so each of its stats reads 0.
 */
using System;
using System.Runtime.Serialization;

namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents the soldier's stats.
    /// </summary>
    /// <remarks>It's immmutable so it's thread safe.</remarks>
    [DataContract]
    public sealed class SoldierStats
    {
        /// <summary>
        /// Built by the private constructor, so all five members stay null and read as 0.
        /// </summary>
        private static readonly SoldierStats emptySoldierStats = new SoldierStats();

        public SoldierStats(int maxHealth, int attack, int defense, int speed, int dodge)
        {
            this.MaxHealthValue = maxHealth;
            this.AttackValue = attack;
            this.DefenseValue = defense;
            this.SpeedValue = speed;
            this.DodgeValue = dodge;
        }

        /// <summary>
        /// Leaves every stat unset; used to build Empty.
        /// </summary>
        private SoldierStats()
        {
        }

        public static SoldierStats Empty
        {
            get
            {
                return emptySoldierStats;
            }
        }

        public int MaxHealth
        {
            get
            {
                return this.GetStatValueOrDefault(SoldierStat.MaxHealth);
            }
        }

        public int Attack
        {
            get
            {
                return this.GetStatValueOrDefault(SoldierStat.Attack);
            }
        }

        public int Defense
        {
            get
            {
                return this.GetStatValueOrDefault(SoldierStat.Defense);
            }
        }

        public int Speed
        {
            get
            {
                return this.GetStatValueOrDefault(SoldierStat.Speed);
            }
        }

        public int Dodge
        {
            get
            {
                return this.GetStatValueOrDefault(SoldierStat.Dodge);
            }
        }

        /// <summary>
        /// Same lookup as the named properties; a stat outside the five supported values throws.
        /// </summary>
        public int this[SoldierStat stat]
        {
            get
            {
                return this.GetStatValueOrDefault(stat);
            }
        }

        /// <summary>
        /// Nullable so that an absent value reads as 0 instead of failing.
        /// </summary>
        [DataMember]
        private int? MaxHealthValue { get; set; }

        [DataMember]
        private int? AttackValue { get; set; }

        [DataMember]
        private int? DefenseValue { get; set; }

        [DataMember]
        private int? SpeedValue { get; set; }

        [DataMember]
        private int? DodgeValue { get; set; }

        private int GetStatValueOrDefault(SoldierStat stat)
        {
            switch (stat)
            {
                case SoldierStat.MaxHealth:
                    // default(int) is 0.
                    return this.MaxHealthValue ?? default(int);
                case SoldierStat.Attack:
                    return this.AttackValue ?? default(int);
                case SoldierStat.Defense:
                    return this.DefenseValue ?? default(int);
                case SoldierStat.Speed:
                    return this.SpeedValue ?? default(int);
                case SoldierStat.Dodge:
                    return this.DodgeValue ?? default(int);
                default:
                    // Any SoldierStat value outside the five handled here throws
                    // NotImplementedException.
                    throw new NotImplementedException(string.Format("The soldier's stat {0} is not supported.", stat));
            }
        }
    }
}
