/*
 * Extends the person stats by exposing progress changes as one Changed event. The event keeps no
 * handler list of its own; it forwards each subscription to both upgrade events of the player
 * progress.
 */
using Dranera.Troopers.Common;

using System;

/// <summary>
/// Contains functionality for work with player soldier stats.
/// </summary>
public sealed class PlayerSoldierStats : PersonSoldierStats
{
    private readonly PlayerSoldierProgress soldierProgress;

    public PlayerSoldierStats(ISoldierPassport soldierPassport, PlayerSoldierProgress soldierProgress,
        ISoldierStatsBonusProvider[] statsBonusProviders, ISoldierAttackStatsBonusProvider[] attackStatsBonusProviders)
        : base(soldierPassport, soldierProgress, statsBonusProviders, attackStatsBonusProviders)
    {
        this.soldierProgress = soldierProgress;
    }

    /// <summary>
    /// Occurs when soldier stats are changed.
    /// </summary>
    public event Action Changed
    {
        add
        {
            // A handler added here is subscribed to both upgrade events, so it runs on a level-up
            // and again on a rank-up.
            soldierProgress.LevelUpgraded += value;
            soldierProgress.RankUpgraded += value;
        }
        remove
        {
            // Removal only works with the same delegate used to subscribe.
            soldierProgress.LevelUpgraded -= value;
            soldierProgress.RankUpgraded -= value;
        }
    }
}
