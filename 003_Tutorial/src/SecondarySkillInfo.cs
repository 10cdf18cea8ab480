/*
 * Pairs a secondary skill with an optional rank needed to unlock it. The one-argument constructor
 * leaves the rank null, which SoldierSecondarySkillsView treats as available.
 */
using Dranera.Troopers.Common;

public sealed class SecondarySkillInfo
{
    public SecondarySkillInfo(SoldierSkill skill)
    {
        Skill = skill;
    }

    public SecondarySkillInfo(SoldierSkill skill, SoldierRank rankToUnlock)
    {
        Skill = skill;
        RequiredSoldierRankToUnlock = rankToUnlock;
    }

    public SoldierSkill Skill { get; private set; }
    public SoldierRank? RequiredSoldierRankToUnlock { get; private set; }
}
