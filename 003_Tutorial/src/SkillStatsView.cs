/*
 * Shows the attack stats of an owned skill. A skill with none hides the whole stats root.
 * Otherwise every AttackStat value is mapped to its row, which is shown if the skill has that stat
 * and hidden if not. Stats without a row are skipped, and unmapped values are logged as errors.
 */
using JetBrains.Annotations;
using UnityEngine;
using Dranera.Troopers.Common;

public sealed class SkillStatsView : UIWidgetContainer {
    [NotNull] [SerializeField] GameObject skillStatsRoot;

    [NotNull] [SerializeField] SkillStatView skillDamageView;
    [NotNull] [SerializeField] SkillStatView skillAttackRangeView;
    [NotNull] [SerializeField] SkillStatView skillAccuracyView;
    [NotNull] [SerializeField] SkillStatView skillAmmoCapacityView;
    [NotNull] [SerializeField] SkillStatView skillCritChanceView;
    [NotNull] [SerializeField] SkillStatView skillCritMultiplierView;

    public void Setup(OwnedSoldierSkill ownedSoldierSkill) {
        // No attack stats hides the root and leaves the rows untouched.
        if (ownedSoldierSkill.Skill.HasAnyAttackStat()) {
            UpdateSkillAttackStats(ownedSoldierSkill);
        } else {
            HideSkillAttackStats();
        }
    }

    void UpdateSkillAttackStats(OwnedSoldierSkill ownedSoldierSkill) {
        skillStatsRoot.SetActive(true);
        // Walks every enum value, so rows left from a previous skill are hidden too.
        foreach (var stat in EnumUtils.GetValues<AttackStat>()) {
            if (ownedSoldierSkill.Skill.HasAttackStat(stat)) {
                ShowStatInfo(stat, ownedSoldierSkill);
            }
            else {
                HideStatInfo(stat);
            }
        }
    }

    void HideSkillAttackStats() {
        skillStatsRoot.SetActive(false);
    }

    void ShowStatInfo(AttackStat stat, OwnedSoldierSkill soldierSkill) {
        var view = GetStatView(stat);
        // Null means the stat has no row, so nothing is shown.
        if (view != null) {
            view.Show(stat, soldierSkill);
        }
    }

    void HideStatInfo(AttackStat stat) {
        var view = GetStatView(stat);
        if (view != null) {
            view.Hide();
        }
    }

    SkillStatView GetStatView(AttackStat stat) {
        switch (stat) {
            case AttackStat.Damage:
                return skillDamageView;
            // HitChance is shown in the accuracy row.
            case AttackStat.HitChance:
                return skillAccuracyView;
            case AttackStat.AttackRange:
                return skillAttackRangeView;
            case AttackStat.AmmoCapacity:
                return skillAmmoCapacityView;
            case AttackStat.CritChance:
                return skillCritChanceView;
            case AttackStat.CritMultiplier:
                return skillCritMultiplierView;
            // These two stats have no row here and return null without logging.
            case AttackStat.CriticalDamage:
            case AttackStat.Movement:
                return null;
            default:
                // Any other value, for example a newly added enum member, is logged and then
                // skipped.
                Logger.LogError(string.Format("Skill stat {0} does not exist.", stat), "UNGROUPED");
                return null;
        }
    }
}
