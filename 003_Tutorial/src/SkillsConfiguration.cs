/*
 * Reads client skill configuration on top of SkillConfigurationBase and turns it into soldier
 * skills, synergy info, attack values and presentation data. The constructor builds two lookups
 * once: presentation entries keyed by skill name and level, and major-skill entries grouped by
 * soldier signature and skill name. Most public methods ask the base class or these lookups and,
 * when configuration is missing, log under "CONFIGURATION" and return a default such as Unarmed,
 * Private, zero or an empty collection instead of throwing. The major skills for a signature and
 * rank are read as an ordered list: the first is the weapon and the rest are secondary skills.
 */
using InvalidOperationException = System.InvalidOperationException;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.Utils;
using UnityEngine;

public sealed class SkillsConfiguration : SkillConfigurationBase
{
	/// <summary>
	/// Keyed by (skill name, level). Misses return null from GetSkillPresentationConfig rather than
	/// throwing.
	/// </summary>
	private readonly IDictionary<Tuple<SkillName, int>, SkillPresentationConfig> skillPresentationConfigLookup;

	/// <summary>
	/// Each list holds every MajorSkillConfig row for one signature and skill, across all ranks it
	/// is configured for, so a list is never empty.
	/// </summary>
	private readonly IDictionary<Tuple<SoldierSignature, SkillName>, List<MajorSkillConfig>> majorSkillsConfigLookup;

	private readonly ClientGameConfig cfg;

	private readonly ISoldierConfigurationBase soldierCfgBase;

	public SkillsConfiguration(ClientGameConfig cfg, ClientPresentationConfig presentationCfg, ISoldierConfigurationBase soldierCfgBase)
		: base(cfg)
	{
		this.cfg = cfg;
		this.soldierCfgBase = soldierCfgBase;
		// ToDictionary throws ArgumentException if two presentation entries share a name and
		// level, so duplicates fail construction.
		skillPresentationConfigLookup = CreateSkillPresentationConfigLookup(presentationCfg);
		majorSkillsConfigLookup = CreateMajorSkillsConfigLookup(cfg);
	}

	public SoldierRank GetSoldierSkillUnlockRank(SoldierSignature soldierSignature, SkillName skillName)
	{
		Tuple<SoldierSignature, SkillName> key = new Tuple<SoldierSignature, SkillName>(soldierSignature, skillName);
		List<MajorSkillConfig> value;
		if (majorSkillsConfigLookup.TryGetValue(key, out value))
		{
			// The lowest SoldierRank value among the rows is the earliest rank at which this
			// signature has the skill. Min is safe here because grouped lists are never empty.
			return value.Min((MajorSkillConfig item) => item.SoldierRank);
		}
		Logger.LogError(string.Format("Can't get soldier skill unlock rank for skill: {0}", skillName), "CONFIGURATION");
		return SoldierRank.Private;
	}

	public override SoldierSkillData GetSignatureSkill(SoldierSignature soldierSignature)
	{
		try
		{
			// An InvalidOperationException from the base lookup is turned into a logged error and
			// a None skill at level 0.
			return base.GetSignatureSkill(soldierSignature);
		}
		catch (InvalidOperationException)
		{
			Logger.LogError(string.Format("Signature skill is not configured of soldier signature {0}.", soldierSignature), "CONFIGURATION");
			return new SoldierSkillData
			{
				Name = SkillName.None,
				Level = 0
			};
		}
	}

	public override int GetSignatureSkillParametersUpgradeValue(Rarity duplicatedSoldierRarity)
	{
		try
		{
			return base.GetSignatureSkillParametersUpgradeValue(duplicatedSoldierRarity);
		}
		catch (InvalidOperationException)
		{
			Logger.LogError(string.Format("Upgrade value for provided rarity {0} is not found.", duplicatedSoldierRarity), "CONFIGURATION");
			return 0;
		}
	}

	public SoldierSkill GetWeapon(SoldierSignature soldierSignature, SoldierRank soldierRank)
	{
		try
		{
			// First() throws InvalidOperationException when no major skills are configured for
			// this rank, which the catch turns into Unarmed at level 0.
			SoldierSkillData soldierSkillData = GetMajorSkills(soldierSignature, soldierRank).First();
			return new SoldierSkill(soldierSkillData.Name, soldierSkillData.Level, this);
		}
		catch (InvalidOperationException)
		{
			string message = string.Format("Cannot find weapon for soldier: signature {0} and rank {1}", soldierSignature, soldierRank);
			Logger.LogError(message, "CONFIGURATION");
			return new SoldierSkill(SkillName.Unarmed, 0, this);
		}
	}

	public IList<SoldierSkill> GetSecondarySkills(SoldierSignature soldierSignature, SoldierRank soldierRank)
	{
		try
		{
			// Skip(1) drops the weapon, so a rank with only a weapon yields an empty list. ToList
			// forces enumeration inside the try, so a lazily raised InvalidOperationException is
			// still caught.
			return (from item in GetMajorSkills(soldierSignature, soldierRank).Skip(1)
				select new SoldierSkill(item.Name, item.Level, this)).ToList();
		}
		catch (InvalidOperationException)
		{
			string message = string.Format("Cannot find secondary skills for soldier: signature {0} and rank {1}", soldierSignature, soldierRank);
			Logger.LogError(message, "CONFIGURATION");
			return new List<SoldierSkill>();
		}
	}

	public int GetSecondarySkillsMaxCount(SoldierSignature soldierSignature)
	{
		// If the rarity has no max rank, GetSoldierMaxRank falls back to Private and the count is
		// taken at that rank.
		SoldierRank soldierMaxRank = GetSoldierMaxRank(soldierSignature.Rarity);
		return GetSecondarySkills(soldierSignature, soldierMaxRank).Count;
	}

	public IList<SynergySkillInfo> GetSynergySkills(ISoldierPassport synergyOwner, IFightingSquad ownerSquad)
	{
		// Each pair holds a synergy skill and the signature it is tied to, which becomes the
		// fourth argument of SynergySkillInfo.
		IEnumerable<KeyValuePair<SoldierSkillData, SoldierSignature>> synergySkills = GetSynergySkills(synergyOwner.Signature);
		List<SynergySkillInfo> list = new List<SynergySkillInfo>();
		foreach (KeyValuePair<SoldierSkillData, SoldierSignature> item in synergySkills)
		{
			SoldierSkill value = new SoldierSkill(item.Key.Name, item.Key.Level, this);
			SynergySkillInfo value2 = new SynergySkillInfo(synergyOwner, ownerSquad, value, item.Value);
			list.Add(value2);
		}
		return list;
	}

	public AttackType GetAttackType(SkillName skillName, int skillLevel)
	{
		// Linear scan: the first entry matching both name and level wins, and later duplicates are
		// ignored.
		AttackSkillConfig attackSkillConfig = cfg.AttackSkillsConfig.FirstOrDefault((AttackSkillConfig item) => item.SkillName == skillName && item.SkillLevel == skillLevel);
		if (attackSkillConfig == null)
		{
			Logger.LogError(string.Format("No attack configuration exists for the skill with name {0}", skillName), "CONFIGURATION");
			return AttackType.None;
		}
		return attackSkillConfig.AttackType;
	}

	public double GetWeaponAttackValue(SkillName skillName, int skillLevel, int soldierAttack)
	{
		AttackStats attackSkillStats = GetAttackSkillStats(skillName, skillLevel);
		double damage = attackSkillStats[AttackStat.Damage];
		double attackFactor = attackSkillStats[AttackStat.AttackFactor];
		// A positive Damage divides the soldier's attack; zero or negative leaves it unscaled,
		// which also avoids division by zero. Example: attack 120, Damage 40, Attack 1.5 gives 120
		// / 40 * 1.5 = 4.5; with Damage 0 it gives 120 * 1.5 = 180 (the attack factor is the multiplier).
		double scaledAttack = !(damage > 0.0) ? soldierAttack : soldierAttack / damage;
		return scaledAttack * attackFactor;
	}

	public IEnumerable<SoldierAbility> GetSkillAbilities(SkillName skillName, int skillLevel)
	{
		// A missing entry is an error here, but GetSkillDescriptionParams treats the same miss
		// only as a warning.
		SkillPresentationConfig skillPresentationConfig = GetSkillPresentationConfig(skillName, skillLevel);
		if (skillPresentationConfig == null)
		{
			Logger.LogError(string.Format("No description params configured for skill with name {0}", skillName), "CONFIGURATION");
			return new SoldierAbility[0];
		}
		return skillPresentationConfig.SoldierAbilities;
	}

	public IDictionary<string, object> GetSkillDescriptionParams(SkillName skillName, int skillLevel)
	{
		SkillPresentationConfig skillPresentationConfig = GetSkillPresentationConfig(skillName, skillLevel);
		if (skillPresentationConfig == null)
		{
			Logger.LogWarning(string.Format("No description params configured for skill with name {0}", skillName), "CONFIGURATION");
			return new Dictionary<string, object>(0);
		}
		return skillPresentationConfig.DescriptionParams;
	}

	public IList<SoldierRank> GetSkillProgressRanksSequence(SoldierSignature soldierSignature, SkillName skillName)
	{
		SoldierRank maxSoldierRank = GetSoldierMaxRank(soldierSignature.Rarity);
		List<SoldierRank> result = new List<SoldierRank>();
		// Starting at -1 lets the first rank where the skill appears be recorded even at level 0.
		int lastLevel = -1;
		// Relies on the SoldierRank values being ordered, so only ranks up to the rarity's max are
		// visited.
		foreach (SoldierRank item in from item in SoldierRankUtils.GetAll()
			where item <= maxSoldierRank
			select item)
		{
			try
			{
				SoldierSkillData soldierSkillData = (from skillData in GetMajorSkills(soldierSignature, item)
					where skillData.Name == skillName
					select skillData).FirstOrDefault();
				// A rank is added only when the level rises. For levels 1, 1, 2 at three
				// consecutive ranks, the first and third ranks are returned, and a rank without
				// the skill is skipped.
				if (soldierSkillData != null && soldierSkillData.Level > lastLevel)
				{
					lastLevel = soldierSkillData.Level;
					result.Add(item);
				}
			}
			catch (InvalidOperationException)
			{
				// The error is logged per rank and the loop continues, so one missing rank does
				// not empty the whole sequence.
				string message = string.Format("Cannot find major skills for soldier: signature {0} and rank {1}", soldierSignature, item);
				Logger.LogError(message, "CONFIGURATION");
			}
		}
		return result;
	}

	private static IDictionary<Tuple<SkillName, int>, SkillPresentationConfig> CreateSkillPresentationConfigLookup(ClientPresentationConfig presentationCfg)
	{
		return presentationCfg.SkillsConfig.ToDictionary((SkillPresentationConfig item) => new Tuple<SkillName, int>(item.SkillName, item.SkillLevel));
	}

	private static IDictionary<Tuple<SoldierSignature, SkillName>, List<MajorSkillConfig>> CreateMajorSkillsConfigLookup(ClientGameConfig clientGameConfig)
	{
		// Rows are wrapped with a (signature, skill) key and grouped. Tuple compares its
		// components with Equals, so rows whose keys compare equal share one list in config order.
		return (from item in clientGameConfig.MajorSkillsConfig
			select new KeyConfigPair<Tuple<SoldierSignature, SkillName>, MajorSkillConfig>(new Tuple<SoldierSignature, SkillName>(new SoldierSignature(item.SoldierRarity, item.SoldierClass, item.SoldierSpecialization), item.SkillName), item) into item
			group item by item.Key into item
			select new { Key = item.Key, Config = item.Select((KeyConfigPair<Tuple<SoldierSignature, SkillName>, MajorSkillConfig> pair) => pair.Config).ToList() }).ToDictionary(item => item.Key, item => item.Config.ToList());
	}

	private SoldierRank GetSoldierMaxRank(Rarity soldierRarity)
	{
		try
		{
			// Private is used as the fallback max rank, so callers then see only the lowest rank's
			// data.
			return soldierCfgBase.GetMaxRank(soldierRarity);
		}
		catch (InvalidOperationException)
		{
			Logger.LogError(string.Format("Max rank for provided rarity {0} is not found.", soldierRarity), "CONFIGURATION");
			return SoldierRank.Private;
		}
	}

	private SkillPresentationConfig GetSkillPresentationConfig(SkillName skillName, int skillLevel)
	{
		Tuple<SkillName, int> key = new Tuple<SkillName, int>(skillName, skillLevel);
		// On a miss, TryGetValue leaves value null, which callers check for.
		skillPresentationConfigLookup.TryGetValue(key, out var value);
		return value;
	}
}
