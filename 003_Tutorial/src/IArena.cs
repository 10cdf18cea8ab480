/*
 * Read model of one arena for the player: score, win streak, entry price, level gate, multiplier,
 * rank and leaderboard, plus sources of opponents and the fighting squad. EnterArena is its only
 * command.
 */
using Dranera.Troopers.Common;

public interface IArena
{
    string ArenaConfigurationId { get; }

    bool IsEntered { get; }

    int Score { get; }

    IScoreMilestonesProvider ScoreMilestonesProvider { get; }

    Runnable CountdownTimer { get; }

    int WinStreak { get; }

    Price ArenaEnterPrice { get; }

    int MinLevelRequired { get; }

    bool MinLevelAcquired { get; }

    float Multiplier { get; }

    IArenaOpponentsProvider ArenaOpponentsProvider { get; }

    PvPFightingSquad FightingSquad { get; }

    IPlayerArenaRank PlayerRank { get; }
    ArenaLeaderboardProvider LeaderboardProvider { get; }

    void EnterArena();
}
