/*
 * Sorts BuffStat values into two groups and translates each one to and from its counterpart enum.
 * Eight attack stats map to AttackStat and five soldier stats map to SoldierStat. IsAttackStat
 * accepts exactly the values ConvertToAttackStat converts, and IsSoldierStat exactly the values
 * ConvertToSoldierStat converts. Callers can therefore test with Is* before calling Convert* and
 * avoid its ArgumentOutOfRangeException. ConvertToBuffStat reverses both mappings, so a supported
 * value survives a round trip unchanged.
 */
using System;

using Dranera.Troopers.Common.Simulation;

namespace Dranera.Troopers.Common.Utils
{
    public static class BuffUtils
    {
        /// <summary>
        /// True for the same eight values ConvertToAttackStat accepts; any BuffStat outside them,
        /// soldier stats included, gives false.
        /// </summary>
        public static bool IsAttackStat(BuffStat stat)
        {
            switch (stat)
            {
                case BuffStat.CritChance:
                case BuffStat.CritMultiplier:
                case BuffStat.HitChance:
                case BuffStat.MinAttackRange:
                case BuffStat.MaxAttackRange:
                case BuffStat.AttackFactor:
                case BuffStat.AmmoCapacity:
                case BuffStat.Burst:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for the same five values ConvertToSoldierStat accepts.
        /// </summary>
        public static bool IsSoldierStat(BuffStat stat)
        {
            switch (stat)
            {
                case BuffStat.Health:
                case BuffStat.Attack:
                case BuffStat.Defense:
                case BuffStat.Speed:
                case BuffStat.Dodge:
                    return true;
                default:
                    return false;
            }
        }

        public static SoldierStat ConvertToSoldierStat(BuffStat stat)
        {
            switch (stat)
            {
                // The names differ here: the Health buff maps to MaxHealth, and ConvertToBuffStat
                // maps MaxHealth back to Health.
                case BuffStat.Health:
                    return SoldierStat.MaxHealth;
                case BuffStat.Attack:
                    return SoldierStat.Attack;
                case BuffStat.Defense:
                    return SoldierStat.Defense;
                case BuffStat.Speed:
                    return SoldierStat.Speed;
                case BuffStat.Dodge:
                    return SoldierStat.Dodge;
                default:
                    // Any BuffStat other than the five soldier stats, including every attack stat,
                    // ends here.
                    throw new ArgumentOutOfRangeException(string.Format("The buff stat {0} is not supported", stat));
            }
        }

        /// <summary>
        /// Only the eight stats below convert. Any other BuffStat throws.
        /// </summary>
        public static AttackStat ConvertToAttackStat(BuffStat stat)
        {
            switch (stat)
            {
                case BuffStat.CritChance:
                    return AttackStat.CritChance;
                case BuffStat.CritMultiplier:
                    return AttackStat.CritMultiplier;
                case BuffStat.HitChance:
                    return AttackStat.HitChance;
                // The range buffs drop the word Attack: MinAttackRange becomes MinRange and
                // MaxAttackRange becomes MaxRange, and ConvertToBuffStat reverses this.
                case BuffStat.MinAttackRange:
                    return AttackStat.MinRange;
                case BuffStat.MaxAttackRange:
                    return AttackStat.MaxRange;
                case BuffStat.AttackFactor:
                    return AttackStat.AttackFactor;
                case BuffStat.AmmoCapacity:
                    return AttackStat.AmmoCapacity;
                case BuffStat.Burst:
                    return AttackStat.Burst;
                default:
                    throw new ArgumentOutOfRangeException(string.Format("The buff stat {0} is not supported", stat));
            }
        }

        /// <summary>
        /// Inverse of ConvertToSoldierStat; a SoldierStat outside these five cases throws.
        /// </summary>
        public static BuffStat ConvertToBuffStat(SoldierStat stat)
        {
            switch (stat)
            {
                case SoldierStat.MaxHealth:
                    return BuffStat.Health;
                case SoldierStat.Attack:
                    return BuffStat.Attack;
                case SoldierStat.Defense:
                    return BuffStat.Defense;
                case SoldierStat.Speed:
                    return BuffStat.Speed;
                case SoldierStat.Dodge:
                    return BuffStat.Dodge;
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Can't get buff stat for {0}.", stat));
            }
        }

        /// <summary>
        /// Inverse of ConvertToAttackStat over the same eight values; any other AttackStat throws.
        /// </summary>
        public static BuffStat ConvertToBuffStat(AttackStat stat)
        {
            switch (stat)
            {
                case AttackStat.CritChance:
                    return BuffStat.CritChance;
                case AttackStat.CritMultiplier:
                    return BuffStat.CritMultiplier;
                case AttackStat.HitChance:
                    return BuffStat.HitChance;
                case AttackStat.MinRange:
                    return BuffStat.MinAttackRange;
                case AttackStat.MaxRange:
                    return BuffStat.MaxAttackRange;
                case AttackStat.AttackFactor:
                    return BuffStat.AttackFactor;
                case AttackStat.AmmoCapacity:
                    return BuffStat.AmmoCapacity;
                case AttackStat.Burst:
                    return BuffStat.Burst;
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Can't get buff stat for {0}.", stat));
            }
        }
    }
}
