using Dranera.Troopers.Common;

/// <summary>
/// A bracket of arena ranks (positions, or percents of all ranked players) from MinRank to MaxRank
/// inclusive, with the reward for ending a season in it.
/// </summary>
public sealed class ArenaRankRange
{
    public ArenaRankRange(int minRank, int maxRank, PlayerReward reward, bool isPlayerRange)
    {
        AssertUtils.IsValidArg(minRank <= maxRank, "minRank", "The lower bound of a rank range is above its upper bound.");

        MinRank = minRank;
        MaxRank = maxRank;
        Reward = reward;
        IsPlayerRange = isPlayerRange;
    }

    public int MinRank { get; private set; }

    public int MaxRank { get; private set; }

    public PlayerReward Reward { get; private set; }

    /// <summary>
    /// True for the bracket that holds the player's current rank.
    /// </summary>
    public bool IsPlayerRange { get; private set; }
}
