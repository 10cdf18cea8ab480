/*
 * Shows a regular skill's icon, class, level and description, then repositions the layout. Unlike
 * the signature version, the level label is hidden for the Unknown class rather than for locked
 * skills. The level is also not clamped.
 */
using System.Diagnostics.Contracts;
using JetBrains.Annotations;
using UnityEngine;
using Dranera.Troopers.Common;

public sealed class SkillParametersView : UIWidgetContainer {
    [NotNull] [SerializeField] SoldierSkillView skillView;
    [NotNull] [SerializeField] UILabel skillClassLabel;
    [NotNull] [SerializeField] UILabel skillLevelLabel;
    [NotNull] [SerializeField] UILabel skillDesctiptionLabel;
    [NotNull] [SerializeField] UILayout layout;

    public void Setup(SoldierSkill skill, bool isLocked) {
        ShowSkillView(skill, isLocked);
        ShowSkillClass(skill);
        ShowSkillLevel(skill);
        ShowSkillDescription(skill);
        // Repositioning runs after every visibility change so that the layout sees the final
        // state.
        layout.Reposition();
    }

    void ShowSkillView(SoldierSkill skill, bool isLocked) {
        // A locked skill sets the skill view inactive.
        skillView.Setup(skill, active: !isLocked);
    }

    void ShowSkillClass(SoldierSkill skill) {
        Contract.Assume(skillClassLabel != null);
        skillClassLabel.text = SoldierSkillsLocUtils.GetLocalizedName(skill.Class);
    }

    /// <summary>
    /// Called from Setup, so the level label always matches the given skill.
    /// </summary>
    void ShowSkillLevel(SoldierSkill skill) {
        // An Unknown class hides the level label and leaves its old text unchanged.
        if (skill.Class == SkillClass.Unknown) {
            skillLevelLabel.gameObject.SetActive(false);
        }
        else {
            // The level is displayed 1-based, so level 0 shows "1".
            var level = skill.Level + 1;
            skillLevelLabel.text = level.ToString();
            // Reactivated here, so a label hidden by an earlier Unknown skill appears again.
            skillLevelLabel.gameObject.SetActive(true);
        }
    }

    void ShowSkillDescription(SoldierSkill skill) {
        // For attack-stat skills the description stays hidden; SkillStatsView shows those stats.
        if (skill.HasAnyAttackStat()) {
            skillDesctiptionLabel.gameObject.SetActive(false);
        } else {
            skillDesctiptionLabel.gameObject.SetActive(true);
            skillDesctiptionLabel.text = skill.Description;
        }
    }
}
