/*
 * Holds two arena result payloads: a collected ranking reward as ArenaBestRankData, and a
 * leaderboard copied into a new list.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

public class CollectArenaRankingRewardEventArgs : System.EventArgs
{
    public CollectArenaRankingRewardEventArgs(ArenaBestRankData arenaBestRankData)
    {
        ArenaBestRankData = arenaBestRankData;
    }

    public ArenaBestRankData ArenaBestRankData { get; private set; }
}

public sealed class GetArenaLeaderboardEventArgs : System.EventArgs
{
    public GetArenaLeaderboardEventArgs(
        IEnumerable<ArenaPlayerStats> leaderboard)
    {
        // The copy enumerates the source once and detaches Leaderboard from it; a null argument
        // throws ArgumentNullException.
        Leaderboard = new List<ArenaPlayerStats>(leaderboard);
    }

    public IList<ArenaPlayerStats> Leaderboard { get; private set; }
}
