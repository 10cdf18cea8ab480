/*
 * Fills the signature skill info. The parameters view gets the skill and its locked flag, the
 * stats view gets the owned skill, and the unlock notice is active only while the skill is locked.
 */
using UnityEngine;

public sealed class SignatureSkillInfoView : MonoBehaviour {
    [SerializeField] SignatureSkillParametersView parametersView;
    [SerializeField] SkillStatsView statsView;
    [SerializeField] GameObject unlockNotice;

    public void Setup(OwnedSoldierSignatureSkill ownedSoldierSkill) {
        parametersView.Setup(ownedSoldierSkill.Skill, ownedSoldierSkill.IsLocked);
        statsView.Setup(ownedSoldierSkill);
        unlockNotice.SetActive(ownedSoldierSkill.IsLocked);
    }
}
