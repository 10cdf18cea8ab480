/*
 * Extension helpers that turn skills and attack stats into UI text. They build sprite names from a
 * prefix plus the enum name, format stat values, and produce the ordered list of owned and
 * upcoming secondary skills. They also classify a skill as a weapon, grenade or ability.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers;
using Dranera.Troopers.Common.Utils;
using System.Globalization;

public static class SoldierSkillsUtils
{
	private const string SKILL_ICON_NAME_PREFIX = "Skill";
	private const string WEAPON_STATT_ICON_NAME_PREFIX = "WeaponStat";
	private const string WEAPON_ATTACK_TYPE_NAME_PREFIX = "WeaponStatAttack";

	public static string GetSpriteName (this SkillName skillName)
	{
		return string.Concat (SKILL_ICON_NAME_PREFIX, skillName);
	}

	/// <summary>
	/// The AttackType stat gets one icon per attack type; every other stat gets one icon per stat
	/// name.
	/// </summary>
	public static string GetSpriteName (this AttackStat attackStat, AttackType attackType)
	{
		return attackStat == AttackStat.AttackType
			? string.Concat (WEAPON_ATTACK_TYPE_NAME_PREFIX, attackType)
			: string.Concat (WEAPON_STATT_ICON_NAME_PREFIX, attackStat);
	}

	public static string GetFormatted(this OwnedSoldierSkill soldierSkill, AttackStat attackStat)
	{
		var skillValue = soldierSkill.Skill.GetAttackStat(attackStat);
		var statsBonus = soldierSkill.SoldierStats.GetAttackStatsBonus();
		var impact = statsBonus[attackStat];

		// Most cases show the skill value after the soldier's stat bonus is applied. For example,
		// an applied hit chance of 0.75 prints as 75%, and a factor of 1.5 prints as x1.50. The
		// default case prints the raw skill value.
		switch (attackStat) 
		{
			case AttackStat.AttackType:
			{
				var weaponAttack = soldierSkill.Skill.GetWeaponAttackValue (soldierSkill.SoldierStats.AttackFull);
				// Math.Round uses banker's rounding by default, so 12.5 shows as 12.
				return ((int)Math.Round (weaponAttack)).ToString (CultureInfo.InvariantCulture);
			}
			case AttackStat.HitChance:
			case AttackStat.AttackCooldown:
				return string.Format ("{0:0%}", impact.Apply (skillValue));
			case AttackStat.AttackFactor:
				return string.Format ("x{0:N2}", impact.Apply (skillValue));
			case AttackStat.AmmoCapacity:
			{
				var clip = soldierSkill.Skill.GetAttackStat (AttackStat.Clip);
				var clipImpact = statsBonus [AttackStat.Clip];
				// Shown as clip over capacity, each with its own bonus applied.
				return string.Format ("{0}/{1}", clipImpact.Apply (clip), impact.Apply (skillValue));
			}
			default:
				return skillValue.ToString (CultureInfo.InvariantCulture);
		}
	}

	public static IList<SecondarySkillInfo> GetSecondarySkillsInfo(this ISoldierSkills skills)
	{
		var secondarySkills = new List<SecondarySkillInfo> (skills.SecondarySkillsMaxCount);

		foreach (SoldierSkill skill in skills.SecondarySkills) 
		{
			var skill_ = new SecondarySkillInfo (skill);
			secondarySkills.Add (skill_);
		}

		// Upcoming skills come after the current ones and carry the rank that unlocks them.
		foreach (SoldierSkill skill in skills.UpcomingSecondarySkills) 
		{
			SoldierRank level = skills.GetSkillUnlockSoldierRank (skill.Name);
			var skill_ = new SecondarySkillInfo (skill, level);
			secondarySkills.Add (skill_);
		}

		return secondarySkills;
	}

	public static SkillClass GetSkillClass(SkillName skillName)
	{
		// Weapon is tested before grenade, and any other skill counts as an ability.
		if (SkillUtils.IsWeapon (skillName))
		{
			return SkillClass.Weapon;
		}

		if (SkillUtils.IsGrenade (skillName))
		{
			return SkillClass.Grenade;
		}

		return SkillClass.Ability;
	}
}
