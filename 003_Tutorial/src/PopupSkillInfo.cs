/*
 * Popup for a regular skill: sets the caption to the localized skill name and passes the owned
 * skill to its info view.
 */
using UnityEngine;

public sealed class PopupSkillInfo : Popup {
    [SerializeField] SkillInfoView view;

    public void Setup(OwnedSoldierSkill ownedSoldierSkill) {
        SetCaption(SoldierSkillsLocUtils.GetLocalizedName(ownedSoldierSkill.Skill));
        view.Setup(ownedSoldierSkill);
    }
}
