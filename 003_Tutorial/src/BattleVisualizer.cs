/*
 * Runs the visible side of the current location's battle: it creates squad views, arranges
 * soldiers, plays the simulated actions and controls global game speed and the camera fade.
 * StartBattleSquadsArrangement must come first, because it caches the battle, sets arrangement
 * speed and subscribes to creator and arrangement events; Clear unsubscribes them. StartBattle
 * builds a BattleActionsFlow from the simulation info. When that flow finishes, the battle is
 * finished, BattleFinished is raised and, unless the battle is the last one, the next wave is
 * created and arranged. The speed mode picked by SwitchSpeed persists across battles in a static
 * field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dranera.Unity;
using Dranera.Troopers.Common.Simulation;

public sealed class BattleVisualizer : Singleton<BattleVisualizer>
{
    private const float FADE_IN_TIME = 0f;
    private const float FADE_OUT_TIME = 0.4f;
    private const float DELAY_BEFORE_FADE_IN = 0.4f;
    /// <summary>
    /// Index into speedMultipliers, so arranging soldiers runs at 1.5x.
    /// </summary>
    private const int SOLDIER_ARRANGEMENT_SPEED_MODE = 0;

	[SerializeField]
	private BattleSoldiersArrangementController arrangementController;

    private Battle battle;
    private BattleActionsFlow actionsFlow;
    /// <summary>
    /// The speed mode is the index into this array: mode 0 runs at 1.5x and mode 1 at 2.4x.
    /// </summary>
    private readonly float[] speedMultipliers = new[] { 1.5f, 2.4f };

    public event Action SoldiersArranged;
    public event Action<float> PlayerArmyArrangementStarted;
    public event Action BattleFinished;

    [SerializeField]
    private float soldiersMoveNextWaveSpeedFactor = 2f;

    /// <summary>
    /// Static, so it survives across battles and is shared by every instance. It starts at mode 1
    /// (2.4x) and only SwitchSpeed changes it.
    /// </summary>
    private static int defaultBattleSpeedMode = 1;

    #region Properties

    public PivotInfo BatlefieldCenterPivot
    {
        get
        {
            return new PivotInfo(Grid.transform, false);
        }
    }

    private BattleCameraManager CameraManager
    {
        get
        {
            return BattleCameraManager.Instance;
        }
    }

    private CamerasFadeController FadeController
    {
        get
        {
            return CamerasFadeController.Instance;
        }
    }

    private BattleSoldiersCreator BattleSoldiersCreator
    {
        get
        {
            return BattleSoldiersCreator.Instance;
        }
    }

    private Grid Grid
    {
        get
        {
            return Grid.Instance;
        }
    }

    private TimeScaleController TimeScaleController
    {
        get
        {
            return TimeScaleController.Instance;
        }
    }

    public bool IsSoldiersArrangementInProgress
    {
        get
        {
            return this.arrangementController.IsArrangementInProgress;
        }
    }

    public bool IsBattleVisualizingInProgress
    {
        get
        {
            // False once the flow finishes or is interrupted, because both paths set actionsFlow
            // to null.
            return this.actionsFlow != null && this.actionsFlow.IsExecutionActive;
        }
    }

    public int SpeedMode { get; private set; }

    #endregion

    #region UI

    private void OnGUI()
    {
        // for debug
        if (this.IsBattleVisualizingInProgress)
        {
            this.ShowBattleDebug();
        }
    }

    #endregion

    public void StartBattleSquadsArrangement()
    {
        // The cast throws InvalidCastException if the current location is not a BattleLocation.
        this.battle = ((BattleLocation)GameContext.Game.CurrentLocation).Battle;
        var factor = this.battle.Settings.IsMultiwaveBattle ? this.soldiersMoveNextWaveSpeedFactor : 1f;
        this.arrangementController.SetArrangementSpeed(factor);
        this.AddEventHandlers();
        this.StartSquadsCreation();
    }

    public void StartBattle(SimulationInfo simulationInfo, bool isLastBattle)
    {
        // An interrupted flow whose stop callback has not yet cleared it blocks a new start.
        if (this.CanStartFlow())
        {
            this.StartFlow(simulationInfo, isLastBattle);
        }

        // Replaces the arrangement speed with the stored default mode, but only if the battle
        // actually started.
        if (this.battle.IsRunning)
        {
            this.SetSpeedMode(BattleVisualizer.defaultBattleSpeedMode);
        }
    }

    public void StopBattle()
    {
        if (this.IsBattleVisualizingInProgress)
        {
            // The callback later resets the time scale and drops the flow, while Finish runs at
            // once. On this path BattleFinished is not raised and no next wave is prepared.
            this.actionsFlow.StopExecution(() => this.InterruptBattle());
            this.battle.Finish();
        }
    }

    public void Clear()
    {
        this.RemoveEventHandlers();
    }

    public void SwitchSpeed()
    {
        // Cycles through the modes, for example (1 + 1) % 2 = 0, and stores the result as the new
        // default.
        this.SetSpeedMode((this.SpeedMode + 1) % this.speedMultipliers.Length, true);
    }

    public void ResetSpeed()
    {
        this.TimeScaleController.ResetSpeedMultiplier();
    }

    public void FadeOutCamera()
    {
        this.FadeController.FadeOutOverlay(FADE_OUT_TIME);
        this.CameraManager.SetFogEnabled(false);
    }

    public void FadeInCamera()
    {
        this.FadeController.FadeInOverlay(FADE_IN_TIME);
        this.CameraManager.SetFogEnabled(true);
    }

    #region Private Members

    /// <summary>
    /// Survivors are arranged again while the next opponent squad is created; its SoldiersCreated
    /// event then arranges the new soldiers.
    /// </summary>
    private void PrepareNextWave()
    {
        var opponentSquad = this.battle.OpponentSquad;
        this.StartSoldiersArrangement(this.Grid.GetAliveSoldiers());
        this.BattleSoldiersCreator.StartSquadCreation(opponentSquad);
    }

    private void ShowBattleDebug()
    {
        this.actionsFlow.OnGUIDebug();
    }

    private bool CanStartFlow()
    {
        return this.actionsFlow == null || !this.actionsFlow.IsFlowInterrupted;
    }

    private void StartFlow(SimulationInfo simulationInfo, bool isLastBattle)
    {
        Logger.Log(simulationInfo.ToString(), "BATTLE");

        this.battle.IsLast = isLastBattle;
        this.battle.Start();

        // isLastBattle goes to both the battle and the provider, and ActionsFlow_Finished later
        // reads it back through battle.IsLast.
        var actionsProvider = new ParallelActionsProvider(this.Grid, simulationInfo, this.battle, isLastBattle);
        var actions = actionsProvider.CreateActions();
        this.actionsFlow = new BattleActionsFlow(actions);
        // Each new flow gets its own subscription, and the previous flow reference is replaced.
        this.actionsFlow.Finished += this.ActionsFlow_Finished;
        this.actionsFlow.StartExecution();
    }

    private void SetSpeedMode(int speedMode, bool updateDefault = false)
    {
        this.SpeedMode = speedMode;
        this.TimeScaleController.SetSpeedMultiplier(this.GetSpeedMultiplier(speedMode));

        if (updateDefault)
        {
            defaultBattleSpeedMode = speedMode;
        }
    }

    private float GetSpeedMultiplier(int speed)
    {
        // A mode outside the array throws IndexOutOfRangeException.
        return this.speedMultipliers[speed];
    }

    #region Event Subscriptions

    /// <summary>
    /// Must be balanced by RemoveEventHandlers; calling it twice subscribes twice, so each handler
    /// would run twice per event.
    /// </summary>
    private void AddEventHandlers()
    {
        this.BattleSoldiersCreator.SoldiersCreated += this.SoldiersCreator_SoldiersCreated;
        this.arrangementController.SoldiersArranged += this.ArrangementController_SoldiersArranged;
        this.arrangementController.AllSoldierStartedMovement += this.ArrangementController_AllSoldierStartedMovement;
    }

    private void RemoveEventHandlers()
    {
        this.BattleSoldiersCreator.SoldiersCreated -= this.SoldiersCreator_SoldiersCreated;
        this.arrangementController.SoldiersArranged -= this.ArrangementController_SoldiersArranged;
        this.arrangementController.AllSoldierStartedMovement -= this.ArrangementController_AllSoldierStartedMovement;
    }

    private void StartSquadsCreation()
    {
        var firstSquad = this.battle.PlayerSquad;
        var secondSquad = this.battle.OpponentSquad;

        this.BattleSoldiersCreator.StartSquadCreation(firstSquad);
        this.BattleSoldiersCreator.StartSquadCreation(secondSquad);
    }

    private void StartSoldiersArrangement(IList<BattleSoldierView> soldierViews)
    {
        this.arrangementController.StartSoldiersArrangement(soldierViews.ToArray());
        // Arrangement always runs at mode 0 and does not change the stored default.
        this.SetSpeedMode(SOLDIER_ARRANGEMENT_SPEED_MODE);
    }

    private void FadeOutDelayed(float delay)
    {
        FunctionalityAction.ExecuteDelayed(this.FadeOutCamera, delay);
    }

    private void InterruptBattle()
    {
        this.TimeScaleController.ResetSpeedMultiplier();
        this.ResetActionsFlow();
    }

    private void ResetActionsFlow()
    {
        this.actionsFlow = null;
    }

    #endregion

    #region Event Handlers

    private void SoldiersCreator_SoldiersCreated(BattleSoldiersCreator.SoldiersCreatedEventArgs e)
    {
        // Only the attacker squad's creation triggers the fade and the static camera, but both
        // camps are arranged.
        if (e.Camp == Camp.Attacker)
        {
            this.FadeOutDelayed(DELAY_BEFORE_FADE_IN);
            this.CameraManager.SetCameraControllingState(BattleCameraManager.CameraControllingState.Static);
        }

        this.StartSoldiersArrangement(e.SoldierViews);
    }

    private void ArrangementController_SoldiersArranged()
    {
        this.OnSoldiersArranged();
    }

    private void ActionsFlow_Finished()
    {
        // The flow is cleared first, so BattleFinished handlers see IsBattleVisualizingInProgress
        // as false.
        this.ResetActionsFlow();
        this.battle.Finish();
        this.TimeScaleController.ResetSpeedMultiplier();

        // Raised before the next wave is prepared: its handlers put the next opponent squad in place.
        OnBattleFinished();

        if (!this.battle.IsLast)
        {
            this.PrepareNextWave();
        }
    }

    private void ArrangementController_AllSoldierStartedMovement(float duration)
    {
        this.OnPlayerArmyArrangementStarted(duration);
    }

    #endregion

    #region Event Invokators

    private void OnSoldiersArranged()
    {
        // Copying to a local keeps a handler that unsubscribes between the check and the call from
        // causing a null invoke.
        var handler = this.SoldiersArranged;
        if (handler != null)
            handler();
    }

    private void OnBattleFinished()
    {
        var handler = this.BattleFinished;
        if (handler != null)
            handler();
    }

    private void OnPlayerArmyArrangementStarted(float duration)
    {
        var handler = this.PlayerArmyArrangementStarted;
        if (handler != null)
            handler(duration);
    }

    #endregion

    #endregion
}
