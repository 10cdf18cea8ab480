/*
 * Explores battle waves one call at a time; outcomes, errors and leaving are reported through
 * events.
 */
using System;

public interface IBattleExplorer
{
    event Action<BattleExplorationOutcomeData> BattleWaveExplored;

    event Action<BattleExplorationErrorEventArgs> ErrorOccurred;

    event Action BattleLeft;

    void ExploreBattleWave();

    void LeaveBattle();
}
