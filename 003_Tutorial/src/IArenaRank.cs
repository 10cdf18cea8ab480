/*
 * The player's arena standing; CurrentRank and MaxArenaRankValue are nullable, so either may hold
 * no value.
 */
using System;
using Dranera.Troopers.Common;

public interface IArenaRank
{
    bool IsPlayerRanked { get; }

    bool IsPlayerInLeaderboard { get; }

    Nullable<int> CurrentRank { get; }

    Nullable<int> MaxArenaRankValue { get; }

    int RelativeRank { get; }

    bool IsPlayerInAbsoluteRank { get; }

    string FormattedRankValue { get; }
}
