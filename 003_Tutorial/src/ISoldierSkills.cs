/*
 * A soldier's skills: weapon, signature and secondary skills, upcoming skills and synergy info. It
 * offers rank lookups for skill unlocks and upgrades and a synergy refresh against a squad, and
 * through its base interfaces it also supplies stats and attack bonuses.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

public interface ISoldierSkills : ISoldierStatsBonusProvider, ISoldierAttackStatsBonusProvider {
	bool IsSignatureSkillUnlocked { get; }
	SoldierSkill Weapon { get; }
	SoldierSkill SignatureSkill { get; }
	IList<SoldierSkill> SecondarySkills { get; }
	int SecondarySkillsMaxCount { get; }
	IList<SoldierSkill> UpcomingSecondarySkills { get; }
	IEnumerable<SynergySkillInfo> SynergyInfo { get; }

	bool HasActiveMajorSkill(SkillName skillName);
	/// <summary>
	/// Follows the Try pattern: it returns a bool and, through the out parameter, passes back
	/// upgradeRank.
	/// </summary>
	bool TryGetNextSkillUpgradeSoldierRank(SkillName skillName, out SoldierRank upgradeRank);
	SoldierRank GetSkillUnlockSoldierRank(SkillName skillName);
	void UpdateSynergySkillsState(IFightingSquad squad);
}
