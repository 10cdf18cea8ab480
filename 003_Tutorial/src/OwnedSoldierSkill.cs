using Dranera.Troopers.Common;

/// <summary>
/// A skill as one soldier has it: the skill with the soldier's stats, the rank at which the soldier
/// upgrades it next (if any) and the rank that unlocks it (if it is still locked).
/// </summary>
public class OwnedSoldierSkill
{
    private readonly SoldierRank? upgradeSoldierRank;

    public OwnedSoldierSkill(ISoldierStats soldierStats, SoldierSkill skill)
    {
        AssertUtils.NotNull(soldierStats, "soldierStats");
        AssertUtils.NotNull(skill, "skill");

        SoldierStats = soldierStats;
        Skill = skill;
    }

    public OwnedSoldierSkill(ISoldierStats soldierStats, SoldierSkill skill, SoldierRank upgradeSoldierRank)
        : this(soldierStats, skill)
    {
        this.upgradeSoldierRank = upgradeSoldierRank;
    }

    public SoldierSkill Skill { get; private set; }

    public ISoldierStats SoldierStats { get; private set; }

    /// <summary>
    /// Gets whether the soldier upgrades the skill at a later rank.
    /// </summary>
    public bool CanBeUpgraded
    {
        get { return upgradeSoldierRank != null; }
    }

    /// <summary>
    /// Gets the rank that the soldier must reach to unlock the skill; null when it is unlocked.
    /// </summary>
    public SoldierRank? RequiredSoldierRankToUnlock { get; private set; }

    /// <summary>
    /// Gets the rank at which the soldier upgrades the skill; only when CanBeUpgraded.
    /// </summary>
    public SoldierRank GetSkillUpgradeSoldierRank()
    {
        return upgradeSoldierRank.Value;
    }

    public void SetRequiredSoldierRank(SoldierRank soldierRank)
    {
        RequiredSoldierRankToUnlock = soldierRank;
    }
}
