/*
 * Builds on SoldierSkill: its stat and attack bonuses are looked up by name, level and parameters
 * level in the skills configuration on every read. The description is built from name and level
 * alone, so it stays the same as the parameters level rises.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

/// <summary>
/// A signature skill: a skill whose impact grows with its parameters level, which duplicates of
/// the soldier raise up to the configured maximum.
/// </summary>
public sealed class SoldierSignatureSkill : SoldierSkill
{
    private readonly SkillsConfiguration cfg;

    public SoldierSignatureSkill(SkillName name, int level, int parametersLevel, SkillsConfiguration cfg)
        : base(name, level, cfg)
    {
        this.cfg = cfg;
        ParametersLevel = parametersLevel;
    }

    public int ParametersLevel { get; private set; }

    public int MaxParametersLevel
    {
        get { return cfg.GetSignatureSkillParametersMaxLevel(); }
    }

    public bool IsMaxParametersLevelReached
    {
        // Values above the maximum also count as reached. With a maximum of 5, both 5 and 6 return
        // true.
        get { return ParametersLevel >= MaxParametersLevel; }
    }

    public override string Description
    {
        get
        {
            IDictionary<string, object> descriptionParams = cfg.GetSkillDescriptionParams(Name, Level);
            return this.GetLocalizedDescription(descriptionParams);
        }
    }

    public override SoldierStatsImpact SoldierStatsBonus
    {
        get { return cfg.GetSoldierStatsImpact(Name, Level, ParametersLevel); }
    }

    public override AttackStatsImpact AttackStatsBonus
    {
        get { return cfg.GetAttackStatsImpact(Name, Level, ParametersLevel); }
    }
}
