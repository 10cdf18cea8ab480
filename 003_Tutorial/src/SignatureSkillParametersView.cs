/*
 * Shows a signature skill's icon, class, level and description, then repositions the layout. A
 * locked skill sets the skill view inactive and hides the level label. The description shows only
 * for skills without attack stats, whose values the stats view shows instead.
 */
using System.Diagnostics.Contracts;
using UnityEngine;
using JetBrains.Annotations;

public sealed class SignatureSkillParametersView : UIWidgetContainer {
    [NotNull] [SerializeField] SoldierSkillView skillView;
    [NotNull] [SerializeField] UILabel skillClassLabel;
    [NotNull] [SerializeField] UILabel skillLevelLabel;
    [NotNull] [SerializeField] UILabel skillDesctiptionLabel;
    [NotNull] [SerializeField] UILayout layout;

    public void Setup(SoldierSignatureSkill skill, bool isLocked) {
        ShowSkillView(skill, isLocked);
        ShowSkillClass(skill);
        ShowSkillLevel(skill, isLocked);
        ShowSkillDescription(skill);
        // Layout runs last, after every label's visibility and text are set.
        layout.Reposition();
    }

    void ShowSkillView(SoldierSkill skill, bool isLocked) {
        skillView.Setup(skill, active: !isLocked);
    }

    void ShowSkillClass(SoldierSignatureSkill skill) {
        Contract.Assume(skillClassLabel != null);
        skillClassLabel.text = SoldierSkillsLocUtils.GetLocalizedName(skill.Class);
    }

    void ShowSkillLevel(SoldierSignatureSkill skill, bool isLocked) {
        // The level label is hidden while locked, though its text is still updated below.
        skillLevelLabel.gameObject.SetActive(!isLocked);

        // The level is shown 1-based and clamped to [1, MaxParametersLevel + 1]; for example,
        // ParametersLevel 4 with a max of 3 shows 4, and -1 shows 1.
        var level = Mathf.Clamp(skill.ParametersLevel + 1, 1, skill.MaxParametersLevel + 1);
        skillLevelLabel.text = level.ToString();
    }

    void ShowSkillDescription(SoldierSignatureSkill skill) {
        // Skills with attack stats have those shown by the stats view, so the description label is
        // hidden.
        if (skill.HasAnyAttackStat()) {
            skillDesctiptionLabel.gameObject.SetActive(false);
        } else {
            skillDesctiptionLabel.gameObject.SetActive(true);
            skillDesctiptionLabel.text = skill.Description;
        }
    }
}
