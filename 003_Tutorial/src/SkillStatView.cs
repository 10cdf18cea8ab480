/*
 * One attack stat row. Show activates it and sets the icon from the stat and the skill's attack
 * type, the localized stat name and the formatted value. Hide deactivates the row.
 */
using JetBrains.Annotations;
using UnityEngine;
using Dranera.Troopers.Common;

public sealed class SkillStatView : UIWidgetContainer {
    [NotNull] [SerializeField] UISprite iconSprite;
    [NotNull] [SerializeField] UILabel nameLabel;
    [NotNull] [SerializeField] UILabel valueLabel;

    public void Show(AttackStat attackStat, OwnedSoldierSkill soldierSkill) {
        gameObject.SetActive(true);
        iconSprite.TrySetSpritePicture(SoldierSkillsUtils.GetSpriteName(attackStat, soldierSkill.Skill.AttackType));
        nameLabel.text = SoldierSkillsLocUtils.GetLocalizedName(attackStat);
        valueLabel.text = GetFormattedStatValue(attackStat, soldierSkill);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    string GetFormattedStatValue(AttackStat stat, OwnedSoldierSkill soldierSkill) {
        var statsBonus = soldierSkill.SoldierStats.GetAttackStatsBonus();
        var impact = statsBonus[stat];
        var statValue = soldierSkill.Skill.GetAttackStat(stat);
        // The bonus is the change that the soldier's stat bonus makes to the base value; for
        // example, a base of 10 raised to 12 gives 2.
        var statBonus = impact.Apply(statValue) - statValue;
        // A positive bonus gets the first colour tag and anything else the white tag.
        var color = statBonus > 0 ? "[ffe13cff]" : "[ffffff]";
        // The tag prefixes the text from GetFormatted; statValue is used only to decide the
        // colour.
        return color + SoldierSkillsUtils.GetFormatted(soldierSkill, stat);
    }
}
