/*
 * Raises explorer events directly, with no server round trip. Each ExploreBattleWave call builds
 * an outcome from the simulation info given at construction plus a fixed reward, then raises
 * BattleWaveExplored. LeaveBattle raises BattleLeft.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using System;

public class DebugBattleExplorer : IBattleExplorer
{
    private readonly SimulationInfo info;

    public DebugBattleExplorer(SimulationInfo info)
    {
        this.info = info;
    }

    public event Action<BattleExplorationOutcomeData> BattleWaveExplored;

    public event Action<BattleExplorationErrorEventArgs> ErrorOccurred;

    public event Action BattleLeft;

    public void ExploreBattleWave()
    {
        // The outcome is built and raised synchronously, so subscribers run inside the
        // ExploreBattleWave call itself.
        var outcomeData = new BattleExplorationOutcomeData(false, null, info, new PlayerReward(10,10));
        
        OnBattleWaveExplored(outcomeData);
    }

    public void LeaveBattle()
    {
        OnBattleLeft();
    }

    private void OnBattleLeft()
    {
        // Copying the delegate to a local first keeps an unsubscribe from making it null between
        // the check and the invoke.
        var handler = BattleLeft;

        if (handler != null)
        {
            handler.Invoke();
        }
    }

    private void OnBattleWaveExplored(BattleExplorationOutcomeData arg)
    {
        var handler = BattleWaveExplored;

        if (handler != null)
        {
            handler.Invoke(arg);
        }
    }
}
