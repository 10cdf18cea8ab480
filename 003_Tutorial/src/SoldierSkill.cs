/*
 * Represents a soldier skill at a fixed level. Every derived value is read from the skills
 * configuration by name and level on each access, and nothing is cached. The skill class comes
 * from the skill name alone. The description fills localized text with parameters from the
 * configuration.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

public class SoldierSkill
{
	private readonly SkillsConfiguration cfg;

	public SoldierSkill(SkillName name, int level, SkillsConfiguration cfg)
	{
		this.cfg = cfg;
		Level = level;
		Name = name;
	}

	public SkillName Name { get; private set; }

	public SkillClass Class
	{
		get { return SoldierSkillsUtils.GetSkillClass(Name); }
	}

	public int Level { get; private set; }

	/// <summary>
	/// Virtual, like the two bonus properties, so a subclass can replace the configuration lookup.
	/// </summary>
	public virtual string Description
	{
		get
		{
			IDictionary<string, object> descriptionParams = cfg.GetSkillDescriptionParams(Name, Level);
			return SoldierSkillsLocUtils.GetLocalizedDescription (this, descriptionParams);
		}
	}

	public virtual SoldierStatsImpact SoldierStatsBonus
	{
		get { return cfg.GetSoldierStatsImpact(Name, Level); }
	}

	public virtual AttackStatsImpact AttackStatsBonus
	{
		get { return cfg.GetAttackStatsImpact(Name, Level); }
	}

	public IEnumerable<SoldierAbility> Abilities
	{
		get { return cfg.GetSkillAbilities(Name, Level); }
	}

	public AttackType AttackType
	{
		get { return cfg.GetAttackType(Name, Level); } 
	}

	public bool HasAnyAttackStat()
	{
		AttackStats attackStats = cfg.GetAttackSkillStats(Name, Level);
		return attackStats.HasAnyStat();
	}

	public bool HasAttackStat(AttackStat attackStat)
	{
		AttackStats attackStats = cfg.GetAttackSkillStats(Name, Level);
		return attackStats.HasStat(attackStat);
	}

	/// <summary>
	/// Reads the stat through the stats indexer; HasAttackStat tells whether this skill has that
	/// stat.
	/// </summary>
	public double GetAttackStat(AttackStat attackStat)
	{
		AttackStats attackStats = cfg.GetAttackSkillStats(Name, Level);
		return attackStats[attackStat];
	}

	public double GetWeaponAttackValue(int soldierAttack)
	{
		return cfg.GetWeaponAttackValue(Name, Level, soldierAttack);
	}
}
