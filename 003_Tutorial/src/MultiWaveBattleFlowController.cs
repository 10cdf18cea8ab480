/*
 * Drives a battle fought as a series of enemy waves: it arranges the squads, sends each wave off
 * for exploration, feeds the returned simulation into the battle, and prepares the next wave once
 * the visualizer has played the current one. The constructor subscribes to the explorer, the
 * visualizer and the soldier creator, and Clear removes those subscriptions. Initialize must run
 * before ContinueBattle, because it creates the squad preparation controller. For each wave,
 * ContinueBattle asks the explorer for a result, the explored handler stores it and raises
 * SimulationInfoReceived, and the finished handler builds the next enemy squad from the stored
 * preparing state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;

public sealed class MultiWaveBattleFlowController : IBattleFlowController
{
    private readonly BattleVisualizer battleVisualizer;
    private readonly MultiwaveEnvironment multiwaveEnvironment;
    private readonly IBattleExplorer battleExplorer;
    private readonly MultiWaveBattle battle;
    /// <summary>
    /// Enemy list and wave numbers for the following wave, saved by each explored wave and read
    /// once the visualizer finishes; null means no further wave was given.
    /// </summary>
    private BattleWavePreparingStateData battleWavePreparingStateData;
    /// <summary>
    /// Set in Initialize; each explored wave copies its soldiers' health onto this squad.
    /// </summary>
    private MissionSquad missionSquad;

    public MultiWaveBattleFlowController(BattleVisualizer battleVisualizer, MultiwaveEnvironment multiwaveEnvironment, IBattleExplorer battleExplorer, MultiWaveBattle battle)
    {
        this.battleVisualizer = battleVisualizer;
        this.multiwaveEnvironment = multiwaveEnvironment;
        this.battleExplorer = battleExplorer;
        this.battle = battle;
        // These four subscriptions stay until Clear runs; until then the singleton creator holds a
        // delegate to this controller and keeps calling it.
        battleExplorer.BattleWaveExplored += BattleExplorer_BattleWaveExplored;
        battleExplorer.ErrorOccurred += BattleExplorer_ErrorOccurred;
        battleVisualizer.BattleFinished += BattleVisualizer_BattleFinished;
        BattleSoldiersCreator.Instance.SoldiersCreated += SoldiersCreator_SoldiersCreated;
    }

    public event Action SimulationInfoReceived;
    public event Action Desynchronized;

    public IBattleSquadPreparationController BattleSquadPreparationController { get; private set; }

    public ISquadMetaController SquadMetaController
    {
        get
        {
            return BattleSquadPreparationController.SquadMetaController;
        }
    }

    private MissionBattleSquadPreparationController MissionBattleSquadPreparationController
    {
        get
        {
            return BattleSquadPreparationController as MissionBattleSquadPreparationController;
        }
    }

    public void Initialize(BattleContext battleContext)
    {
        this.missionSquad = battleContext.MissionSquad;
        // Created here rather than in the constructor because it needs the context's mission
        // preparation controller; SquadMetaController, ContinueBattle and wave setup would throw
        // before this has run.
        this.BattleSquadPreparationController = new MissionBattleSquadPreparationController(this.battle, this.battle.PlayerSquad, battleContext.MissionSquadPreparationController);
        this.BattleSquadPreparationController.NextOpponentSquad = this.battle.OpponentSquad;
        // Subscribed before the arrangement starts, so the self-removing handler turns wave
        // preparation on once the soldiers are in place.
        this.battleVisualizer.SoldiersArranged += BattleVisualizer_SoldiersArranged;
        this.battleVisualizer.StartBattleSquadsArrangement();
        this.multiwaveEnvironment.Initialize();
        MenuScreensController.Battle.ShowBattleVisualization();
    }

    /// <summary>
    /// Applies the player's setup to the wave before exploring it, then turns preparation mode off
    /// while the result is awaited.
    /// </summary>
    public void ContinueBattle()
    {
        this.MissionBattleSquadPreparationController.SetupBattleWave();
        this.battleExplorer.ExploreBattleWave();
        BattlePreparationModesManager.Instance.DeactivateBattleWavePreparation();
    }

    /// <summary>
    /// Tears down the grid, environment, visualizer, camera and preparation state, then drops the
    /// event subscriptions through Clear.
    /// </summary>
    public void ClearBattleInfrastructure()
    {
        CameraAutoFocusController.Instance.StopAutoFocusing();
        SoldierSelector.Instance.Clear();
        Grid.Instance.RemoveAllSoldiers();
        this.multiwaveEnvironment.Clear();
        this.battleVisualizer.Clear();
        BattleCameraTweenTransform.Instance.TweenCameraToPreparationPhase(0f);
        MissionBattleSquadPreparationController.Clear();
        Clear();
    }

    public bool IsLastWave()
    {
        return this.BattleSquadPreparationController.IsLastWave;
    }

    /// <summary>
    /// Removing a C# handler that is not attached has no effect, so calling this more than once
    /// does no harm.
    /// </summary>
    public void Clear()
    {
        this.battleExplorer.BattleWaveExplored -= BattleExplorer_BattleWaveExplored;
        this.battleExplorer.ErrorOccurred -= BattleExplorer_ErrorOccurred;
        this.battleVisualizer.BattleFinished -= BattleVisualizer_BattleFinished;
        BattleSoldiersCreator.Instance.SoldiersCreated -= SoldiersCreator_SoldiersCreated;
    }

    public void LeaveBattle()
    {
        this.battleExplorer.LeaveBattle();
        this.battleVisualizer.ResetSpeed();
        BattlePreparationModesManager.Instance.DeactivateBattleWavePreparation();
    }

    /// <summary>
    /// Runs after a wave's playback when more waves remain. It turns the stored enemies into a
    /// squad, places it, moves the battle to the stored wave index and count, refreshes the
    /// preparation controller with the new opponent, drops the old simulation and reopens
    /// preparation mode.
    /// </summary>
    private void SetupNextWave()
    {
        // Reads the preparing state stored by the most recent explored wave.
        var soldierInfos = new List<BattleSoldierInfo>(battleWavePreparingStateData.Enemies.Select(e => e.ToSoldierInfo()));
        var opponentSquadInfo = new BattleSquadInfo(soldierInfos, soldierInfos.Count, battle.OpponentSquad.Name);
        DispositionUtils.PlaceSquad(opponentSquadInfo);
        this.battle.PrepareNextWave(opponentSquadInfo, battleWavePreparingStateData.WaveIndex, battleWavePreparingStateData.WavesCount);
        this.BattleSquadPreparationController.NextOpponentSquad = battle.OpponentSquad;
        this.BattleSquadPreparationController.Update();
        // Null drops the previous wave's simulation, so the battle holds no result until
        // exploration returns a new one.
        battle.SetupSimulationInfo(null);
        BattlePreparationModesManager.Instance.ActivateBattleWavePreparation();
    }

    /// <summary>
    /// Copies the health of each soldier listed in the returned squad onto the mission soldier with
    /// the same Id.
    /// </summary>
    private void UpdatePlayerSquad(Dranera.Troopers.Common.Simulation.SquadInfo playerSquadInfo)
    {
        foreach (var battleSoldier in playerSquadInfo.Soldiers)
        {
            var missionSoldier = this.missionSquad.MissionSoldiers.Find(s => s.Id == battleSoldier.Identity.Id);
            missionSoldier.SetHealth(battleSoldier.Health);
        }
    }

    private bool IsBattleDesynchronized(SimulationInfo simulationInfo)
    {
        // The battle counts as in step only while its current wave index is ahead of the reported
        // one. Example: a battle index of 2 with a reported index of 1 passes, but a reported
        // index of 2 or 3 counts as desynchronized.
        return this.battle.CurrentWaveIndex <= simulationInfo.BattleWaveInfo.WaveIndex;
    }

    private void BattleExplorer_BattleWaveExplored(BattleExplorationOutcomeData e)
    {
        var simualtionInfo = e.SimulationInfo;
        // Health is copied before the desync check, so it is applied even when the wave result is
        // then rejected.
        this.UpdatePlayerSquad(simualtionInfo.BattleWaveInfo.AttackerSquad);
        if (IsBattleDesynchronized(simualtionInfo))
        {
            OnDesynchronized();
        }
        else
        {
            var battleResult = new BattleResultData(simualtionInfo.BattleWaveInfo.AttackerSquad.BattleWaveResult, new VisualizableReward(e.CurrentReward));
            this.battleWavePreparingStateData = e.BattleWavePreparingState;
            this.battle.SetupSimulationInfo(simualtionInfo);
            this.battle.SetupBattleResult(battleResult);
            // With no next wave to prepare, or a wave that was not won, the opponent is cleared so
            // preparation offers no further enemy.
            if (this.battleWavePreparingStateData == null
            || simualtionInfo.BattleWaveInfo.AttackerSquad.BattleWaveResult != Dranera.Troopers.Common.BattleWaveResult.Win)
            {
                this.BattleSquadPreparationController.NextOpponentSquad = null;
            }
            OnSimulationInfoReceived();
        }
    }

    private void SoldiersCreator_SoldiersCreated(BattleSoldiersCreator.SoldiersCreatedEventArgs e)
    {
        // Only the attacker camp's creation snaps the camera, with zero duration, to the
        // preparation view.
        if (e.Camp == Dranera.Troopers.Common.Simulation.Camp.Attacker)
        {
            BattleCameraTweenTransform.Instance.TweenCameraToPreparationPhase(0);
        }
    }

    private void BattleExplorer_ErrorOccurred(BattleExplorationErrorEventArgs e)
    {
        if (e.IsDesynchronized)
        {
            OnDesynchronized();
        }
    }

    private void BattleVisualizer_BattleFinished()
    {
        // Skipped on the last wave, so no new wave follows the final playback.
        if (!this.battle.IsLast)
        {
            SetupNextWave();
        }
    }

    private void BattleVisualizer_SoldiersArranged()
    {
        // One-shot: it unsubscribes itself, so later arrangements do not reopen preparation
        // through this handler.
        this.battleVisualizer.SoldiersArranged -= BattleVisualizer_SoldiersArranged;
        BattlePreparationModesManager.Instance.ActivateBattleWavePreparation();
    }

    private void OnSimulationInfoReceived()
    {
        var handler = SimulationInfoReceived;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnDesynchronized()
    {
        var handler = Desynchronized;
        if (handler != null)
        {
            handler();
        }
    }
}
