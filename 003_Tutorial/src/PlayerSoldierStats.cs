using Dranera.Troopers.Common;

using System;

/// <summary>
/// Contains functionality for work with player soldier stats.
/// </summary>
public sealed class PlayerSoldierStats : PersonSoldierStats
{
    private readonly PlayerSoldierProgress soldierProgress;

    /// <summary>
    /// Occurs when soldier stats are changed.
    /// </summary>
    public event Action Changed
    {
        // Forwards subscriptions to progress events, so Changed fires on both level and rank
        // upgrades.
        add
        {
            // The soldierProgress field here is never assigned in the code shown, so it stays
            // null.
            soldierProgress.LevelUpgraded += value;
            soldierProgress.RankUpgraded += value;
        }
        remove
        {
            soldierProgress.LevelUpgraded -= value;
            soldierProgress.RankUpgraded -= value;
        }
    }
}
