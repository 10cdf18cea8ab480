/*
 * Loads arena opponents; each result arrives through either OpponentLoaded or OpponentFailedToLoad
 * rather than as a return value.
 */
using System;

public interface IArenaOpponentsProvider
{
    event Action<ArenaOpponent> OpponentLoaded;

    event Action OpponentFailedToLoad;

    void RequestOpponent();

    void RerollOpponent();

    PvPBattleProvider FightWithCurrentOpponent();
}
