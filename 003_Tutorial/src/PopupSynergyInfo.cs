/*
 * Popup that passes a synergy skill's info straight to its bonus view.
 */
using UnityEngine;

public class PopupSynergyInfo : Popup {
    [SerializeField] SynergyBonusView synergyBonusView;

    public void Setup(SynergySkillInfo skill) {
        synergyBonusView.Setup(skill);
    }
}
