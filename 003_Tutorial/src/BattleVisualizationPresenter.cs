/*
 * Connects the battle HUD view to the current battle. Enable loads the battle from the game's
 * current location, subscribes to squad health, login, view button and visualizer events, fills
 * the view, and shows or hides it depending on whether visualization is running. Disable removes
 * the same handlers. Viewing can be finished by a skip, by the last battle ending, or by a login
 * succeeding during the last battle; each of these hides the view and, after an optional delay,
 * opens the battle end reward screen. isViewingFinished lets this happen at most once per Enable.
 */
using System.Collections;
using Dranera.Troopers.Unity.Client.Visualization.BattleVisualization;
using Dranera.Utils.Unity.Utils;
using UnityEngine;

public sealed class BattleVisualizationPresenter : MonoBehaviour
{
    #region Constants

    /// <summary>
    /// Seconds to wait before the reward screen when the last battle ends on its own. A skip or a
    /// login passes no delay.
    /// </summary>
    private const float SHOW_NEXT_SCREEN_DELAY = 1.5f;
    private const float RESET_CAMERA_TIME = 2f;

    #endregion

    #region Editor Fields

    [SerializeField]
    private BattleVisualizationView view;

    #endregion

    #region Fields

    private BattleSettings battleSettings;
    private Battle battle;
    /// <summary>
    /// Set by FinishViewing and reset by Initialize. It stops the reward screen from being
    /// scheduled twice when a skip, the battle end and a login overlap.
    /// </summary>
    private bool isViewingFinished;

    #endregion

    private BattleVisualizer BattleVisualizer
    {
        get { return Singleton<BattleVisualizer>.Instance; }
    }

    private BattleCameraManager CameraManager
    {
        get { return Singleton<BattleCameraManager>.Instance; }
    }

    /// <summary>
    /// Initialize must run first, because AddEventHandlers and UpdateView dereference the battle it
    /// stores.
    /// </summary>
    public void Enable()
    {
        Initialize();

        AddEventHandlers();

        UpdateView(battle);
        ShowView();
    }

    public void Disable()
    {
        // Requires a prior Enable, since it unsubscribes from the battle instance stored at that
        // time.
        RemoveEventHandlers();
    }

    private void Initialize()
    {
        var game = GameContext.Game;
        // The cast requires the current location to be a BattleLocation; any other location type
        // throws InvalidCastException here.
        var location = (BattleLocation)game.CurrentLocation;
        isViewingFinished = false;
        battle = location.Battle;
        battleSettings = battle.Settings;
    }

    private void AddEventHandlers()
    {
        battle.PlayerSquad.HealthChanged += Squad_HealthChanged;
        battle.OpponentSquad.HealthChanged += Squad_HealthChanged;

        GameContext.Game.AuthorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;

        view.SpeedUp += BattleView_SpeedUp;
        view.Skipped += View_Skipped;

        BattleVisualizer.SoldiersArranged += BattleVisualizer_SoldiersArranged;
        BattleVisualizer.PlayerArmyArrangementStarted += BattleVisualizer_PlayerArmyArrangementStarted;
        BattleVisualizer.BattleFinished += BattleVisualizer_BattleFinished;
    }

    private void RemoveEventHandlers()
    {
        battle.PlayerSquad.HealthChanged -= Squad_HealthChanged;
        battle.OpponentSquad.HealthChanged -= Squad_HealthChanged;

        GameContext.Game.AuthorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;

        view.SpeedUp -= BattleView_SpeedUp;
        view.Skipped -= View_Skipped;

        BattleVisualizer.SoldiersArranged -= BattleVisualizer_SoldiersArranged;
        BattleVisualizer.PlayerArmyArrangementStarted -= BattleVisualizer_PlayerArmyArrangementStarted;
        BattleVisualizer.BattleFinished -= BattleVisualizer_BattleFinished;
    }

    private void UpdateView(Battle battle)
    {
        view.Initialize(battle);
    }

    private void ShowView()
    {
        // Outside an active visualization, the view is still filled with battle data but is hidden
        // with its animate flag off.
        if (BattleVisualizer.IsBattleVisualizingInProgress)
        {
            view.Show();
        }
        else
        {
            view.Hide(false);
        }

        view.SetSpeedUpValue(LocUtils.Battle.GetSpeedModeName(BattleVisualizer.SpeedMode));
    }

    private void HideView()
    {
        view.Hide(true);
    }

    private void ShowNextScreen(float delay)
    {
        StartCoroutine(WaitAndBringInScreen(delay));
    }

    /// <summary>
    /// Reopens the battle setup screen and refreshes the view from the same battle object, so names
    /// and health bars reflect its current squads.
    /// </summary>
    private void StartBattlePreparation()
    {
        MenuScreensController.Battle.ShowBattleSetup();
        UpdateView(battle);
    }

    private IEnumerator WaitAndBringInScreen(float delay)
    {
        yield return new WaitForSeconds(delay);

        MenuScreensController.Battle.ShowBattleEndReward();
    }

    private void FinishViewing(bool isBattleFinished)
    {
        // The camera is returned to automatic focus before the view is hidden and the next screen
        // is scheduled.
        CameraManager.SetCameraControllingState(BattleCameraManager.CameraControllingState.AutoFocus);

        isViewingFinished = true;

        HideView();

        // For example, a natural end of the last battle waits 1.5 seconds before the reward
        // screen, while a skip or a login passes 0.
        var delay = isBattleFinished ? SHOW_NEXT_SCREEN_DELAY : 0f;
        ShowNextScreen(delay);
    }

    private void SkipBattle()
    {
        if (isViewingFinished)
        {
            return;
        }

        // After StopBattle, FinishViewing sets isViewingFinished, so a later BattleFinished event
        // for this battle returns early.
        BattleVisualizer.StopBattle();

        FinishViewing(false);
    }

    private void SwitchBattleSpeed()
    {
        BattleVisualizer.SwitchSpeed();
        view.SetSpeedUpValue(LocUtils.Battle.GetSpeedModeName(BattleVisualizer.SpeedMode));
    }

    private void BattleVisualizer_SoldiersArranged()
    {
        // If the setup screen is already current, the arrangement event is ignored and the screen
        // is not opened again.
        if (MenuScreensController.IsCurrentScreen<BattleSetupScreen>())
        {
            return;
        }

        StartBattlePreparation();
    }

    private void BattleVisualizer_PlayerArmyArrangementStarted(float f)
    {
    }

    private void CameraTweener_TweenFinished()
    {
        Singleton<BattleCameraTweenTransform>.Instance.TweenFinished -= CameraTweener_TweenFinished;
        CameraManager.SetCameraControllingState(BattleCameraManager.CameraControllingState
                                                                   .AutoFocusPlusManualControlling);
    }

    private void BattleVisualizer_BattleFinished()
    {
        // Only the last battle of the sequence ends the viewing; earlier battles return here.
        if (!battle.IsLast || isViewingFinished)
        {
            return;
        }

        FinishViewing(true);
    }

    #region EventHandlers

    private void Squad_HealthChanged(IBattleSquad squad)
    {
        // Both squads share this handler, and the view picks the attacker or defender bar from the
        // squad's camp.
        view.SetHealthBarValue(squad);
    }

    private void View_Skipped()
    {
        SkipBattle();
    }

    private void BattleView_SpeedUp()
    {
        SwitchBattleSpeed();
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        // A login can succeed after the game has left the battle location. In that case, and for
        // any battle that is not the last, nothing happens.
        var isBattle = GameContext.Game.CurrentLocation is BattleLocation;

        if (!battle.IsLast || !isBattle || isViewingFinished)
        {
            return;
        }

        FinishViewing(false);
    }

    #endregion
}
