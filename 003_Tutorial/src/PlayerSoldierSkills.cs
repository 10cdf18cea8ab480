using Dranera.Unity.Common.Core;
using Dranera.Troopers.Common;

/// <summary>
/// Contains functionality for work with player soldier skills.
/// </summary>
public sealed class PlayerSoldierSkills : PersonSoldierSkills
{
    /// <summary>
    /// Initializes new instance of PlayerSoldierSkills.
    /// </summary>
    /// <param name="soldierPassport">Soldier passport</param>
    /// <param name="soldierProgress">Player soldier progress</param>
    public PlayerSoldierSkills(ISoldierPassport soldierPassport, PlayerSoldierProgress soldierProgress,
        SoldierSkillsData skillsData)
        : base(soldierPassport, soldierProgress, skillsData)
    {
        // Progress events are subscribed and never removed, so the progress object keeps this
        // instance alive.
        soldierProgress.RankUpgraded += SoldierProgress_RankUpgraded;
        soldierProgress.LevelUpgraded += SoldierProgress_LevelUpgraded;
    }

    private void SoldierProgress_RankUpgraded()
    {
        // Weapon and secondary skills depend on rank, so any rank change changes the bonus.
        OnStatsBonusChanged();
    }

    private void SoldierProgress_LevelUpgraded()
    {
        OnStatsBonusChanged();
    }
}
