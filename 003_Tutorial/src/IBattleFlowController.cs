/*
 * Controls the battle between waves, exposing the squad controllers, ContinueBattle, a last-wave
 * check and simulation-info and desync events.
 */
using System;

public interface IBattleFlowController
{
    ISquadMetaController SquadMetaController { get; }

    IBattleSquadPreparationController BattleSquadPreparationController { get; }

    event Action SimulationInfoReceived;

    event Action Desynchronized;

    void ContinueBattle();

    bool IsLastWave();
}
