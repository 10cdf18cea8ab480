/*
 * Wraps a nullable arena position and total count and answers display questions. It tells whether
 * the player is ranked, whether the rank is shown as an exact position or as a percentage, and
 * whether the player is within the leaderboard.
 */
using UnityEngine;
using Dranera.Troopers.Common;

public sealed class ArenaRank : IArenaRank
{
    /// <summary>
    /// Returned by RelativeRank whenever no percentage applies: the player is unranked, or ranked
    /// inside the absolute range.
    /// </summary>
    private const int NotRankedValue = 101;

    private readonly string arenaConfigurationId;

    public ArenaRank(string arenaConfigurationId, int? arenaRank, int? totalRanksCount): this(arenaConfigurationId)
    {
        this.CurrentRank = arenaRank;
        this.MaxArenaRankValue = totalRanksCount;
    }

    public ArenaRank(string arenaConfigurationId)
    {
        // A null id becomes an empty string before it is used as a configuration key.
        this.arenaConfigurationId = !string.IsNullOrEmpty((arenaConfigurationId)) ? arenaConfigurationId : string.Empty;
    }

    private PvPConfiguration PvPConfiguration
    {
        // A new config provider is created on every read.
        get { return new GameConfigProvider().PvPConfiguration; }
    }

    public int? CurrentRank { get; private set; }

    public int? MaxArenaRankValue { get; private set; }

    public int RelativeRank
    {
        // Percentage of the total, rounded up. Rank 251 of 1000 gives ceil(25.1) = 26.
        get { return IsPlayerRanked && !IsPlayerInAbsoluteRank ? Mathf.CeilToInt(100f * this.CurrentRank.Value / MaxArenaRankValue.Value) : NotRankedValue; }
    }

    public bool IsPlayerInAbsoluteRank
    {
        // Inclusive: a rank equal to the configured minimum position still counts as absolute.
        get { return IsPlayerRanked && !(this.CurrentRank.Value > this.PvPConfiguration.GetAbsoluteRankMinimumPosition(this.arenaConfigurationId)); }
    }

    public string FormattedRankValue
    {
        get
        {
            // The default text covers the unranked case. Ranked players get their exact position
            // inside the absolute range, and the percentage otherwise.
            string formattedResult = Loc.GetTranslation("PvPScreen", "LockedRank");
            if (IsPlayerRanked)
            {
                int absoluteRank;
                if (TryGetPlayerAbsoluteRank(out absoluteRank))
                {
                    formattedResult = Loc.GetFormatedTranslation("PvPScreen", "AbsoluteRankValueFormat", absoluteRank);
                }
                else
                {
                    formattedResult = Loc.GetFormatedTranslation("PvPScreen", "RelativeRankValueFormat", this.RelativeRank);
                }
            }

            return formattedResult;
        }
    }

    public bool IsPlayerInLeaderboard
    {
        // Inclusive: a rank equal to the configured leaderboard size is still in the leaderboard.
        get { return IsPlayerRanked && !(this.CurrentRank.Value > this.PvPConfiguration.GetLeaderboardSize(this.arenaConfigurationId)); }
    }

    public bool IsPlayerRanked
    {
        get { return this.CurrentRank.HasValue && this.MaxArenaRankValue.HasValue; }
    }

    public void UpdateRank(int? currentRank, int? maxArenaRankValue)
    {
        this.CurrentRank = currentRank;
        this.MaxArenaRankValue = maxArenaRankValue;
    }

    private bool TryGetPlayerAbsoluteRank(out int rankPosition)
    {
        rankPosition = 0;
        if (this.IsPlayerInAbsoluteRank)
        {
            rankPosition = this.CurrentRank.Value;
            return true;
        }

        return false;
    }
}
