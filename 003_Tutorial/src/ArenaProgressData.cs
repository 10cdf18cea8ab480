/*
 * Mutable record of the player's progress in one arena. It is keyed by ArenaId and ConfigurationId
 * and holds a timer, an int-to-int PvP squad setup map, a win streak, scores and ranking-reward
 * flags.
 */
using System.Collections.Generic;

public class ArenaProgressData
{
    public string ArenaId { get; set; }
    public string ConfigurationId { get; set; }
    public SimpleTimer Timer { get; set; }
    public IDictionary<int, int> PvPFightingSquadSetup { get; set; }
    public bool IsEntered { get; set; }
    public int WinStreak { get; set; }
    public int Scores { get; set; }
    public bool IsRankingRewardCollected { get; set; }
    public int? TotalRankCount { get; set; }
    public int? CurrentRank { get; set; }
    public bool HasCalculatedResults { get; set; }
}
