/*
 * Sorts skills into weapons, grenades and abilities by their numeric enum value, and converts
 * between skills and the weapons or grenades they match. The categories come from half-open ranges
 * bounded by the Constants start values, while the conversions use two explicit lookup tables, one
 * for weapons and one for grenades. Lookups from a skill return WeaponName.None for an unmapped
 * skill, but lookups from a weapon throw NotImplementedException when no entry matches, so the two
 * directions fail in different ways.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dranera.Troopers.Common.Simulation;

namespace Dranera.Troopers.Common.Utils
{
    public static class SkillUtils
    {
        /// <summary>
        /// All SkillName values, as a lazy sequence over the array from Enum.GetValues, which is
        /// ordered by underlying value. Each Get method enumerates it again and builds a new list,
        /// so a caller can change a returned list without affecting later calls.
        /// </summary>
        private static readonly IEnumerable<SkillName> skillNameEnumValues =
            ((IEnumerable<SkillName>)Enum.GetValues(typeof(SkillName))).Cast<SkillName>();

        /// <summary>
        /// Each weapon skill maps to the weapon with the same member name, and every value in the
        /// table is distinct, so a lookup from a weapon finds a single skill. A skill that IsWeapon
        /// accepts but that has no row here converts to WeaponName.None.
        /// </summary>
        private static readonly IDictionary<SkillName, WeaponName> skillsToWeaponsMapping =
            new Dictionary<SkillName, WeaponName>
                {
                    { SkillName.RifleSVD,             WeaponName.RifleSVD },
                    { SkillName.RifleBarret,          WeaponName.RifleBarret },
                    { SkillName.RifleL96,             WeaponName.RifleL96 },
                    { SkillName.RifleTwin,            WeaponName.RifleTwin },
                    { SkillName.RifleLaser,           WeaponName.RifleLaser },
                    { SkillName.AssaultM16,           WeaponName.AssaultM16 },
                    { SkillName.AssaultACR,           WeaponName.AssaultACR },
                    { SkillName.AssaultSteyr,         WeaponName.AssaultSteyr },
                    { SkillName.AssaultAK47,          WeaponName.AssaultAK47 },
                    { SkillName.AssaultF2000,         WeaponName.AssaultF2000 },
                    { SkillName.AssaultM14,           WeaponName.AssaultM14 },
                    { SkillName.MachineMinigun,       WeaponName.MachineMinigun },
                    { SkillName.MachineLewis,         WeaponName.MachineLewis },
                    { SkillName.MachineM249,          WeaponName.MachineM249 },
                    { SkillName.MachineMaxim,         WeaponName.MachineMaxim },
                    { SkillName.MachineGatlingLaser,  WeaponName.MachineGatlingLaser },
                    { SkillName.ShotgunRemington,     WeaponName.ShotgunRemington },
                    { SkillName.ShotgunSpas12,        WeaponName.ShotgunSpas12 },
                    { SkillName.ShotgunJackhammer,    WeaponName.ShotgunJackhammer },
                    { SkillName.ShotgunRGA86,         WeaponName.ShotgunRGA86 },
                    { SkillName.ShotgunHook,          WeaponName.ShotgunHook },
                    { SkillName.LauncherSingleRocket, WeaponName.LauncherSingleRocket },
                    { SkillName.LauncherGrenade,      WeaponName.LauncherGrenade },
                    { SkillName.LauncherShocking,     WeaponName.LauncherShocking },
                    { SkillName.LauncherM202,         WeaponName.LauncherM202 },
                    { SkillName.LauncherJavelin,      WeaponName.LauncherJavelin },
                    { SkillName.LauncherFireSingleRocket, WeaponName.LauncherFireSingleRocket },
                    { SkillName.LauncherFireGrenade,  WeaponName.LauncherFireGrenade },
                    { SkillName.LauncherFireM202,     WeaponName.LauncherFireM202 },
                    { SkillName.LauncherFireJavelin,  WeaponName.LauncherFireJavelin },
                    { SkillName.MeleeKnife,           WeaponName.MeleeKnife },
                    { SkillName.MeleeShocker,         WeaponName.MeleeShocker },
                    { SkillName.MeleeKatana,          WeaponName.MeleeKatana },
                    { SkillName.MeleeKnuckle,         WeaponName.MeleeKnuckle },
                    { SkillName.PistolMagnum,         WeaponName.PistolMagnum },
                    { SkillName.PistolDesertEagle,    WeaponName.PistolDesertEagle },
                    { SkillName.PistolSignal,         WeaponName.PistolSignal },
                    { SkillName.PistolLawbringer,     WeaponName.PistolLawbringer },
                    { SkillName.RifleSciFi,           WeaponName.RifleSciFi },
                    { SkillName.AssaultSciFi,         WeaponName.AssaultSciFi },
                    { SkillName.MachineSciFi,         WeaponName.MachineSciFi },
                    { SkillName.ShotgunSciFi,         WeaponName.ShotgunSciFi },
                    { SkillName.LauncherSciFi,        WeaponName.LauncherSciFi },
                    { SkillName.LauncherFireSciFi,    WeaponName.LauncherFireSciFi },
                    { SkillName.MeleeSciFi,           WeaponName.MeleeSciFi}
                };

        /// <summary>
        /// Grenades are kept out of the weapon table, so GetWeaponBySkill never returns a grenade
        /// and GetSkillWeaponBy never finds one. Use the grenade methods for these.
        /// </summary>
        private static readonly IDictionary<SkillName, WeaponName> skillsToGrenadesMapping =
            new Dictionary<SkillName, WeaponName>
                {
                    { SkillName.GrenadeLemon,         WeaponName.GrenadeLemon },
                    { SkillName.GrenadeBlindness,     WeaponName.GrenadeBlindness },
                    { SkillName.GrenadeStunning,      WeaponName.GrenadeStunning },
                    { SkillName.GrenadeVacuum,        WeaponName.GrenadeVacuum },
                    { SkillName.GrenadeMolotov,       WeaponName.GrenadeMolotov },
                };

        /// <summary>
        /// The lower bound is included and the upper bound is not, so a value equal to
        /// GrenadeSkillStartValue counts as a grenade, not a weapon.
        /// </summary>
        public static bool IsWeapon(SkillName skill)
        {
            return (int)skill >= Constants.WeaponSkillStartValue && (int)skill < Constants.GrenadeSkillStartValue;
        }

        public static bool IsGrenade(SkillName skill)
        {
            // Shares its lower bound with the end of the weapon range and its upper bound with the
            // start of the ability range.
            return (int)skill >= Constants.GrenadeSkillStartValue && (int)skill < Constants.AbilitySkillStartValue;
        }

        public static bool IsAbility(SkillName skill)
        {
            // There is no upper bound: every value at or above AbilitySkillStartValue counts as an
            // ability.
            return (int)skill >= Constants.AbilitySkillStartValue;
        }

        public static bool IsSignature(SkillName skill)
        {
            // Uses its own pair of constants and is separate from the weapon, grenade and ability
            // checks.
            return (int)skill >= Constants.SignatureStartValue && (int)skill < Constants.SynergyStartValue;
        }

        /// <summary>
        /// Includes every enum value in the weapon range, whether or not it has a row in the weapon
        /// table.
        /// </summary>
        public static IList<SkillName> GetWeapons()
        {
            return skillNameEnumValues
                .Where(IsWeapon)
                .ToList();
        }

        public static IList<SkillName> GetGrenades()
        {
            return skillNameEnumValues
                .Where(IsGrenade)
                .ToList();
        }

        public static IList<SkillName> GetAbilities()
        {
            return skillNameEnumValues
                .Where(IsAbility)
                .ToList();
        }

        /// <summary>
        /// Includes every enum member, including any that fall outside the three category ranges.
        /// </summary>
        public static IList<SkillName> GetAllSkills()
        {
            return skillNameEnumValues.ToList();
        }

        /// <summary>
        /// A linear scan of the grenade table by value. A non-grenade weapon or WeaponName.None
        /// throws NotImplementedException.
        /// </summary>
        public static SkillName GetSkillByGrenade(WeaponName grenade)
        {
            foreach (var item in skillsToGrenadesMapping)
            {
                if (item.Value == grenade)
                {
                    return item.Key;
                }
            }

            throw new NotImplementedException(string.Format("The skill for weapon {0} is not supported.", grenade));
        }

        /// <summary>
        /// A dictionary lookup. A skill that is not in the grenade table returns WeaponName.None
        /// instead of throwing.
        /// </summary>
        public static WeaponName GetGrenadeBySkill(SkillName skill)
        {
            WeaponName result;
            if (skillsToGrenadesMapping.TryGetValue(skill, out result))
            {
                return result;
            }

            return WeaponName.None;
        }
        
        /// <summary>
        /// The same pattern for weapons, so a grenade skill returns WeaponName.None here.
        /// </summary>
        public static WeaponName GetWeaponBySkill(SkillName skill)
        {
            WeaponName result;
            if (skillsToWeaponsMapping.TryGetValue(skill, out result))
            {
                return result;
            }

            return WeaponName.None;
        }

        /// <summary>
        /// A linear scan of the weapon table. A grenade, or any weapon without a row, throws
        /// NotImplementedException.
        /// </summary>
        public static SkillName GetSkillWeaponBy(WeaponName weapon)
        {
            foreach (var item in skillsToWeaponsMapping)
            {
                if (item.Value == weapon)
                {
                    return item.Key;
                }
            }

            throw new NotImplementedException(string.Format("The skill for weapon {0} is not supported.", weapon));
        }
    }
}
