/*
 * Drives the battle setup screen between waves. Enable reads the battle and squad controller from
 * the location, subscribes to login, consumable, simulation and desync events, and shows the view;
 * Disable clears the soldier selection, unsubscribes and hides the view. Pressing Fight hides the
 * view and waits for soldier arrangement if it is still running. It then tweens the camera back,
 * tells the flow controller to continue and puts alive soldiers into their steady animation.
 * Simulation info starts the visualization, a desync or a confirmed leave exits the battle, and a
 * new login restores the camera and preparation mode.
 */
using System;
using Dranera.Troopers.Common;

public sealed class BattleSetupPresenter
{
    /// <summary>
    /// Seconds given both to the camera tweens and to the progress HUD shown while the battle is
    /// being continued.
    /// </summary>
    private const float RESET_CAMERA_TIME = 1.0f;
    
    private readonly BattleSetupView view;
    private readonly BattleCameraTweenTransform camTweenTransform;
    private readonly BattleVisualizer battleVisualizer;
    private readonly BattleCameraManager cameraManager;
	private readonly Grid grid;
    private readonly SoldierSelector soldierSelector;
    private readonly BattlePreparationModesManager modesManager;
    private readonly AuthorizationController authController;
    private readonly BattleLocation location;
    /// <summary>
    /// Set when Fight is pressed and cleared once ContinueBattle runs, so a SoldiersArranged event
    /// continues the battle only while a start is pending.
    /// </summary>
    private bool isWaitingForBattleStart = false;
    
    private ISquadMetaController squadMetaController;
    private Battle battle;

	public BattleSetupPresenter(BattleSetupView view, AuthorizationController authController, BattleLocation location,
        BattleCameraTweenTransform camTweenTransform, BattleVisualizer battleVisualizer,
        BattleCameraManager cameraManager, Grid grid, SoldierSelector soldierSelector)
	{
        this.view = view;
        this.authController = authController;
        this.location = location;
	    this.camTweenTransform = camTweenTransform;
	    this.battleVisualizer = battleVisualizer;
	    this.cameraManager = cameraManager;
		this.grid = grid;
        this.soldierSelector = soldierSelector;

	    // View button events are subscribed once here, for the presenter's whole lifetime, unlike
	    // the handlers added in Enable.
	    view.BackButtonTapped += View_HomeButtonTapped;
	    view.FightButtonTapped += View_FightButtonTapped;
	}

    private bool IsBattlePreparationActive 
    {
        get { return MenuScreensController.IsCurrentScreen<BattleSetupScreen>(); }
    }

    public void Enable()
    {
        // Initialize has to come first, because AddStaticEventHandlers reads squadMetaController
        // and that field is null until Initialize assigns it.
        Initialize();
        AddStaticEventHandlers();
        AddSceneEventHandlers();
        
        ShowView();
    }

    public void Disable()
    {
        soldierSelector.Clear();

        // Unsubscribes from the same squad controller instance that was captured at Enable, as
        // long as nothing re-initializes in between.
        RemoveStaticEventHandlers();
        RemoveSceneEventHandlers();

        view.Hide();
    }

    public void ShowLeaveConfirmationPopup()
    {
        string messageTitle = Loc.GetTranslation("Battle", "LeaveBattleTitle");
        string messageText = Loc.GetTranslation("Battle", "LeaveBattleMessage");
        // Any result other than Yes leaves the player on the setup screen.
        Action<DialogResult> onResult = result =>
        {
            if (result == DialogResult.Yes)
            {
                LeaveBattle();
            }
        };
        PopupManager.ShowActionConfirmationDialog(messageTitle, messageText, onResult);
    }

    #region Initialization
    
    private void Initialize()
    {
        battle = location.Battle;
        squadMetaController = location.BattleFlowController.SquadMetaController;
        
        InitializePreparation();
    }

    private void AddSceneEventHandlers()
    {
        battleVisualizer.SoldiersArranged += BattleVisualizer_SoldiersArranged;
    }

    private void RemoveSceneEventHandlers()
    {
        battleVisualizer.SoldiersArranged -= BattleVisualizer_SoldiersArranged;
    }

    private void AddStaticEventHandlers()
    {
        authController.LoginSucceeded += AuthorizationController_LoginSucceeded;
        squadMetaController.ConsumablesStateProvider.ConsumableItemsChanged += BattlePreparationController_ConsumableItemsChanged;
        location.BattleFlowController.SimulationInfoReceived += Battle_SimulationInfoReceived;
        location.BattleFlowController.Desynchronized += Battle_Desynchronized;
    }
    
    private void RemoveStaticEventHandlers()
    {
        authController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
        squadMetaController.ConsumablesStateProvider.ConsumableItemsChanged -= BattlePreparationController_ConsumableItemsChanged;
        location.BattleFlowController.SimulationInfoReceived -= Battle_SimulationInfoReceived;
        location.BattleFlowController.Desynchronized -= Battle_Desynchronized;
    }
    
    private void ShowView()
    {
        view.SetCurrentWave(battle.CurrentWaveIndex);
        view.SetupAistrikeButton(
            squadMetaController.IsAirStrikeAvailable,
            squadMetaController.ConsumablesStateProvider.GetConsumablesCount(ConsumableItemName.AirStrike),
            squadMetaController.ConsumablesStateProvider.GetConsumablesLimit(ConsumableItemName.AirStrike),
            squadMetaController.ConsumableRefilling);
        view.Show();
    }
    
    private void StartBattle()
    {
        // Also tells the visualizer whether this is the last wave, as reported by the current
        // location's flow controller.
        battleVisualizer.StartBattle(battle.CurrentSimulationInfo, ((BattleLocation)GameContext.Game.CurrentLocation).BattleFlowController.IsLastWave());
    }
    
    private void TryContinueBattle()
    {
        view.Hide();
        isWaitingForBattleStart = true;

        // While arrangement is still running, the HUD is shown without a duration and
        // ContinueBattle waits for SoldiersArranged; otherwise the battle continues right away.
        if (!battleVisualizer.IsSoldiersArrangementInProgress)
        {
            PersistentGenericSingleton<ProgressHUD>.Instance.Show(RESET_CAMERA_TIME);
            ContinueBattle();
        }
        else
        { 
            PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        }
    }

    private void ContinueBattle()
    {
        // Subscribing before the tween starts makes sure its completion switches the camera to
        // auto-focus plus manual control; the handler unsubscribes itself, so it runs once per
        // continue.
        camTweenTransform.TweenFinished += CameraTweener_TweenFinished;
        camTweenTransform.TweenCameraToBattleInitialState(RESET_CAMERA_TIME);
        // Clearing the flag here keeps later SoldiersArranged events from calling ContinueBattle a
        // second time.
        isWaitingForBattleStart = false;

        location.BattleFlowController.ContinueBattle();

        foreach (var aliveSoldier in grid.GetAliveSoldiers())
        {
            aliveSoldier.AnimatedSoldier.StartSteady();
        }
    }

    #endregion
    
    private void InitializePreparation()
    {
        soldierSelector.Initialize(grid);
		view.InitializeProgressView(battle.CurrentWaveIndex, battle.WavesCount);
    }

    private void LeaveBattle()
    {
        MenuScreensController.HideCurrentScreen();
        location.LeaveBattle();
    }
    
    #region Static events handlers
    
    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        // The tween handler is dropped first, so a pending continue tween cannot switch the camera
        // to auto-focus after the camera has been sent back to the preparation pose.
        camTweenTransform.TweenFinished -= CameraTweener_TweenFinished;
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        camTweenTransform.TweenCameraToPreparationPhase(RESET_CAMERA_TIME, false);
        cameraManager.SetCameraControllingState(BattleCameraManager.CameraControllingState.Static);

        // Deactivating before activating restarts wave preparation even if it was already active.
        Singleton<BattlePreparationModesManager>.Instance.DeactivateBattleWavePreparation();
        Singleton<BattlePreparationModesManager>.Instance.ActivateBattleWavePreparation();

        view.Show();
    }

    private void BattlePreparationController_ConsumableItemsChanged()
    {
        view.SetupAistrikeButton(
            squadMetaController.IsAirStrikeAvailable,
            squadMetaController.ConsumablesStateProvider.GetConsumablesCount(ConsumableItemName.AirStrike),
            squadMetaController.ConsumablesStateProvider.GetConsumablesLimit(ConsumableItemName.AirStrike),
            squadMetaController.ConsumableRefilling);
    }

    private void BattleVisualizer_SoldiersArranged()
    {
        if (isWaitingForBattleStart)
        {
            ContinueBattle();
        }
    }
    
    private void Battle_SimulationInfoReceived()
    {
        // The HUD that was shown on Fight is hidden once simulation info arrives, and only then
        // does the visualization start.
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        StartBattle();
        MenuScreensController.Battle.ShowBattleVisualization();
    }

    private void Battle_Desynchronized()
    {
        LeaveBattle();
    }

    private void CameraTweener_TweenFinished()
    {
        camTweenTransform.TweenFinished -= CameraTweener_TweenFinished;
        cameraManager.SetCameraControllingState(BattleCameraManager.CameraControllingState.AutoFocusPlusManualControlling);
    }

    #endregion

    #region Button events handlers
    
    private void View_FightButtonTapped()
    {
        TryContinueBattle();
    }
    
    private void View_HomeButtonTapped()
    {
        ShowLeaveConfirmationPopup();
    }
    
    #endregion
}
