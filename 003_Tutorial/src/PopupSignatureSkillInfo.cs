/*
 * Popup for a signature skill: sets the caption to the skill's localized name, then passes the
 * owned skill to the info view.
 */
using UnityEngine;

public sealed class PopupSignatureSkillInfo : Popup {
    [SerializeField] SignatureSkillInfoView view;

    public void Setup(OwnedSoldierSignatureSkill ownedSoldierSkill) {
        SetCaption(SoldierSkillsLocUtils.GetLocalizedName((SoldierSkill)ownedSoldierSkill.Skill));
        view.Setup(ownedSoldierSkill);
    }
}
