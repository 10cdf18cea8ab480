/*
 * Runs a battle with a single wave, whose result comes from the location's simulation result
 * provider. The constructor itself starts the scene: it moves the camera to the preparation view,
 * arranges the squads, sets up the environment and battle screen, and builds a preparation
 * controller facing the location's opponent. ContinueBattle subscribes to the provider, shows a
 * progress indicator and sends the player's target pairs and arrangement. Both handlers
 * unsubscribe on either outcome. A received log is stored on the battle with its arena reward and
 * raises SimulationInfoReceived, while a failure hides the indicator and returns to the command
 * center.
 */
using System;
using System.Linq;
using Dranera.Troopers.Common;

public class SingleWaveBattleFlowController : IBattleFlowController
{
    private readonly BattleVisualizer battleVisualizer;
    private readonly SingleWaveBattleLocation location;
    private readonly SinglewaveEnvironment environment;
    /// <summary>
    /// Serves as both the preparation controller and the squad meta controller.
    /// </summary>
    private PvPSquadPreparationController squadPreparationController;

    public SingleWaveBattleFlowController(
        BattleVisualizer battleVisualizer,
        SingleWaveBattleLocation singleWaveBattleLocation,
        SinglewaveEnvironment environment,
        IInventoryAccess<ConsumableItem> consumablesInventory)
    {
        this.battleVisualizer = battleVisualizer;
        this.environment = environment;
        this.location = singleWaveBattleLocation;
        // A zero duration moves the camera at once.
        BattleCameraTweenTransform.Instance.TweenCameraToPreparationPhase(0f);
        battleVisualizer.SoldiersArranged += BattleVisualizer_SoldiersArranged;
        battleVisualizer.StartBattleSquadsArrangement();
        environment.Initialize();
        MenuScreensController.Battle.ShowBattleVisualization();
        this.squadPreparationController = new PvPSquadPreparationController(Battle.PlayerSquad, consumablesInventory);
        this.squadPreparationController.NextOpponentSquad = Battle.OpponentSquad;
    }

    public event Action SimulationInfoReceived;
    public event Action Desynchronized;
    public event Action ErrorOccured;

    public IBattleSquadPreparationController BattleSquadPreparationController
    {
        get
        {
            return this.squadPreparationController;
        }
    }

    public ISquadMetaController SquadMetaController
    {
        get
        {
            return this.squadPreparationController;
        }
    }

    private ISimulationResultProvider SimulationResultProvider
    {
        get
        {
            return this.location.SimulationResultProvider;
        }
    }

    private Battle Battle
    {
        get
        {
            return this.location.Battle;
        }
    }

    private ProgressHUD ProgressHud
    {
        get
        {
            return PersistentGenericSingleton<ProgressHUD>.Instance;
        }
    }

    public void ContinueBattle()
    {
        AddEventHandlers();
        ProgressHud.Show();
        // Attacker-victim pairs are reduced to soldier Ids, mapping attacker Id to victim Id;
        // ToDictionary throws if the same attacker Id appears twice.
        var setupRequest = new SetupBattleWaveData(BattleSquadPreparationController.AttackerVictimPairs.ToDictionary(k => k.Key.Id, v => v.Value.Id), BattleSquadPreparationController.AttackerArrangement, null);
        this.SimulationResultProvider.RequestSimulationResult(setupRequest);
        BattlePreparationModesManager.Instance.DeactivateBattleWavePreparation();
    }

    public bool IsLastWave()
    {
        return BattleSquadPreparationController.IsLastWave;
    }

    private void AddEventHandlers()
    {
        // Subscribed for each request, and each handler removes both subscriptions, so every
        // ContinueBattle starts with none attached.
        this.SimulationResultProvider.SimulationLogReceived += SimulationResultProvider_SimulationLogReceived;
        this.SimulationResultProvider.SimulationLogReceiveFailed += SimulationResultProvider_SimulationLogReceiveFailed;
    }

    private void RemoveEventHandlers()
    {
        this.SimulationResultProvider.SimulationLogReceived -= SimulationResultProvider_SimulationLogReceived;
        this.SimulationResultProvider.SimulationLogReceiveFailed -= SimulationResultProvider_SimulationLogReceiveFailed;
    }

    private void SimulationResultProvider_SimulationLogReceived(SimulationResultEventArgs e)
    {
        // Unsubscribes first, so any later event from the provider no longer reaches this
        // controller.
        RemoveEventHandlers();
        var result = e.SimulationInfo.BattleWaveInfo.AttackerSquad.BattleWaveResult;
        this.Battle.SetupSimulationInfo(e.SimulationInfo);
        this.Battle.SetupBattleResult(new BattleResultData(result, new VisualizableReward(e.ArenaReward)));
        // A single-wave battle has no opponent after this one.
        this.squadPreparationController.NextOpponentSquad = null;
        OnSimulationInfoReceived();
    }

    private void SimulationResultProvider_SimulationLogReceiveFailed()
    {
        RemoveEventHandlers();
        // This class hides the progress indicator only on failure; it does not hide it on success.
        ProgressHud.Hide();
        this.location.GoToCommandCenter();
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
}
