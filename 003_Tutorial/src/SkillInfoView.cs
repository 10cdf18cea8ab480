/*
 * Fills the regular skill info. The parameters and stats views get the skill, and the requirement
 * view shows an upgrade rank, an unlock rank or nothing. A skill is treated as locked whenever it
 * has a rank required to unlock it.
 */
using UnityEngine;

public sealed class SkillInfoView : MonoBehaviour {
    [SerializeField] SkillParametersView parametersView;
    [SerializeField] SkillStatsView statsView;    
    [SerializeField] SkillUpgradeRequirmentView upgradeRequirmentView;

    public void Setup(OwnedSoldierSkill ownedSoldierSkill) {
        parametersView.Setup(ownedSoldierSkill.Skill, ownedSoldierSkill.RequiredSoldierRankToUnlock != null);
        statsView.Setup(ownedSoldierSkill);
        
        // Upgrade is checked first, so an upgradable skill shows the upgrade requirement even if
        // it also has an unlock rank.
        if (ownedSoldierSkill.CanBeUpgraded) {
            upgradeRequirmentView.ShowUpgrade(ownedSoldierSkill.GetSkillUpgradeSoldierRank());
        }
        else if (ownedSoldierSkill.RequiredSoldierRankToUnlock != null) {
            upgradeRequirmentView.ShowUnlock(ownedSoldierSkill.RequiredSoldierRankToUnlock.Value);
        }
        else {
            upgradeRequirmentView.Hide();
        }
    }
}
