/*
 * Shows a read-only preview of an arena opponent's soldiers and lets the player start the fight.
 * Start builds the presenters and hooks the view events, and Setup relies on those presenters
 * existing. Setup stores the preview, opponent, provider and arena, subscribes to the arena
 * countdown and shows the current soldier. Picking a soldier in the switcher either switches the
 * preview and redraws the identity, class, stats, progress, skills and equipment views, or sets
 * the switcher back to the current soldier when switching is refused. Hide removes the countdown
 * subscription. An expired countdown leads through a popup back to the base overview, and the
 * forward button launches a single-wave battle.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// A screen displaying the preview of the player's opponent's soldiers without ranking up option.
/// </summary>
public class OpponentSoldierPreviewScreen : MenuScreen
{
    [Tooltip("Object responsible for showing of the main part of the player's soldier's preview screen, " +
        "which manages overall visualization of the view.")]
    [SerializeField]
    private PlayerSoldierPreviewMainView mainView;
    [Tooltip("object responsible for tracking switching between soldiers.")]
    [SerializeField]
    private SoldierSwitcherView soldierSwitcherView;

    [Tooltip("Object responsible of visualization of information about soldier's class.")]
    [SerializeField]
    private SoldierClassView soldierClassView;
    [Tooltip("Object responsible for visualization of identity of a soldier.")]
    [SerializeField]
    private SoldierIdentityInfoView soldierIdentityInfoView;
    [Tooltip("Object responsible for visualization of information about soldier's skills.")]
    [SerializeField]
    private SoldierSkillsView soldierSkillsView;
    [Tooltip("Object responsible for visualization of information about soldier's basic stats.")]
    [SerializeField]
    private SoldierStatsView soldierStatsView;
    [Tooltip("Object responsible for visualization of soldier's rank information.")]
    [SerializeField]
    private SoldierRankView soldierRankView;

    [Tooltip("Object responsible for visualization of equipment of a generic soldier.")]
    [SerializeField]
    private SoldierEquipmentView soldierEquipmentView;
    [Tooltip("Object responsible for visualization of a soldier, controlled by some real person.")]
    [SerializeField]
    private PersonSoldierProgressView soldierProgressView;

    // Presenters
    private SoldierProgressPresenter progressPresenter;
    private SoldierStatsPresenter statsPresenter;
    private SoldierSkillsPresenter skillsPresenter;
    private OpponentSoldierEquipmentPresenter equipmentPresenter;
    [SerializeField]
    private UIEventButton forwardButton;
    private ISoldiersPreview preview;
    private ArenaOpponent opponent;
    private IArenaOpponentsProvider provider;
    private IArena arena;
    /// <summary>
    /// Resolved through the singleton on every access, not cached in a field.
    /// </summary>
    private IMilitaryBaseCameraNavigation CameraNavigation => Singleton<MilitaryBaseCameraManager>.Instance;

    /// <summary>
    /// Presenters and event subscriptions are created once per screen instance and reused for every
    /// opponent the screen is later set up with.
    /// </summary>
    private void Start()
    {
        progressPresenter = new SoldierProgressPresenter(soldierProgressView, soldierRankView);
        statsPresenter = new SoldierStatsPresenter(soldierStatsView);
        skillsPresenter = new SoldierSkillsPresenter(soldierSkillsView);
        equipmentPresenter = new OpponentSoldierEquipmentPresenter(soldierEquipmentView);

        soldierSwitcherView.SoldierSelected += SoldierSwitcherView_SoldierSelected;
        mainView.Hide += MainView_Hide;
        forwardButton.Click += ForwardButton_Click;
    }

    /// <summary>
    /// provider is used only by the forward button, and arena only for its countdown timer; preview
    /// is stored again by SetPreview during SetupScreen.
    /// </summary>
    public void Setup(ISoldiersPreview preview, ArenaOpponent opponent, IArenaOpponentsProvider provider, IArena arena)
    {
        this.preview = preview;
        this.opponent = opponent;
        this.provider = provider;
        this.arena = arena;


        SetupScreen(preview);
    }

    /// <summary>
    /// Resetting before base.Hide removes the countdown handler, so an expiring timer no longer
    /// raises the popup for a hidden screen, and returns the main view to its initial tab.
    /// </summary>
    public override void Hide()
    {
        ResetScreen();
        base.Hide();
    }

    /// <summary>
    /// Back and the main view's Hide event take the same path: hide the current preview item, then
    /// let the controller return to the previous screen.
    /// </summary>
    public override void Back()
    {
        preview.HideCurrent();
        MenuScreensController.Back();
    }

    private void SetupScreen(ISoldiersPreview preview)
    {
        // Paired with the removal in ResetScreen, so each Setup is expected to be matched by a
        // Hide.
        arena.CountdownTimer.ProcessCompleted += CountdownTimer_ProcessCompleted;
        ResetPreview();
        SetPreview(preview);
        UpdateViews(preview.CurrentSoldier);
    }

    private void SetPreview(ISoldiersPreview preview)
    {
        this.preview = preview;
        SetupSoldierSwitcher(preview);
    }

    private void ResetPreview()
    {
        if (preview != null)
        {
            preview = null;
        }
    }

    private void ResetScreen()
    {
        arena.CountdownTimer.ProcessCompleted -= CountdownTimer_ProcessCompleted;
        ResetPreview();
        ResetViews();
        ResetMainView();
    }

    private void ResetMainView()
    {
        mainView.ResetView();
    }

    private void SetupSoldierSwitcher(ISoldiersPreview preview)
    {
        soldierSwitcherView.Setup(preview.SoldiersLine, preview.CurrentSoldier);
    }

    private void SetupViews(ISoldierPassport soldierPassport)
    {
        // The passport only supplies the id, and the full soldier is looked up in the opponent's
        // fighting squad. The preview's soldiers are therefore expected to belong to that squad.
        var soldier = GetSoldier(soldierPassport.Id);

        soldierIdentityInfoView.Show(soldier.Passport);
        soldierClassView.Show(soldier.Passport.Class);
        statsPresenter.ShowView(soldier);
        progressPresenter.ShowView(soldier);
        skillsPresenter.ShowView(soldier);
        equipmentPresenter.ShowView(soldier.Equipment);

        // Rank-up and training are disabled again on every soldier change, because an opponent's
        // soldier is only viewed here. Clicking those tabs then only raises the main view's
        // DisabledTabClicked event.
        mainView.SetTabEnabled(PlayerSoldierPreviewMainView.RightSideTab.RankUp, false);
        mainView.SetTabEnabled(PlayerSoldierPreviewMainView.RightSideTab.Training, false);
    }

    private ISoldier GetSoldier(int soldierPassportId)
    {
        // Matches by passport id and takes the first match; returns null when no fighter has that
        // id.
        return opponent.FightingSquad.GetFighters().FirstOrDefault(soldier => soldier.Passport.Id == soldierPassportId);
    }

    private void SelectSoldier(ISoldierPassport selectedSoldier)
    {
        // The preview is switched first, so its current soldier already matches the passport when
        // the views are redrawn.
        SwitchSoldier(selectedSoldier);
        UpdateViews(selectedSoldier);
    }

    private void UpdateViews(ISoldierPassport soldierPassport)
    {
        // Only the equipment presenter is reset here; the other views are simply shown again by
        // SetupViews.
        ResetViews();
        SetupViews(soldierPassport);
    }

    private void ResetViews()
    {
        equipmentPresenter.Reset();
    }

    private void SwitchSoldier(ISoldierPassport soldierPassport)
    {
        preview.SwitchCurrentSoldier(soldierPassport);
    }

    private void SelectCurrentSoldier()
    {
        // Sets the switcher up again with the preview's unchanged current soldier. This is how a
        // refused pick is reverted.
        soldierSwitcherView.Setup(preview.SoldiersLine, preview.CurrentSoldier);
    }

    private string GetExpiredPopupMessage()
    {
        return Loc.GetTranslation("PopupMisc", "ArenaExpiredMessage");
    }

    private string GetExpiredPopupTitle()
    {
        return Loc.GetTranslation("PopupMisc", "ArenaExpiredTitle");
    }

    private void NavigateToBaseOverview(Action onNavigationFinished)
    {
        // Instant navigation is requested, and the callback runs as soon as Forward returns, not
        // on a separate navigation-finished event.
        var navigationOptionsSet = new CameraNavigationOptionsSet(CameraNavigationParameterlessOption.InstantNavigation);

        CameraNavigation.Forward(MilitaryBaseCameraAnchorId.BaseOverview, navigationOptionsSet);
        onNavigationFinished();
    }

    private void ShowExpiredPopup()
    {
        var title = GetExpiredPopupTitle();
        var expiredMessage = GetExpiredPopupMessage();
        // The countdown handler only shows this popup; leaving the screen happens only when the
        // player confirms it.
        var confirmationAction = new Action(OnCountdownTimerCompleted);
        PopupManager.ShowActionConfirmationDialog(title, expiredMessage, confirmationAction);
    }

    private void OnCountdownTimerCompleted()
    {
        // ShowBaseOverview is passed as the callback, so it runs after the camera has been sent to
        // the base overview anchor.
        NavigateToBaseOverview(MenuScreensController.MilitaryBase.ShowBaseOverview);
    }

    /// <summary>
    /// The Runnable argument is not used; any completion shows the expired popup.
    /// </summary>
    private void CountdownTimer_ProcessCompleted(Runnable runnable)
    {
        ShowExpiredPopup();
    }

    private void SoldierSwitcherView_SoldierSelected(ISoldierPassport selectedSoldier)
    {
        if (preview.CanSwitchCurrentSoldier)
        {
            SelectSoldier(selectedSoldier);
        }
        else
        {
            SelectCurrentSoldier();
        }
    }

    private void MainView_Hide()
    {
        preview.HideCurrent();
        MenuScreensController.Back();
    }

    private void ForwardButton_Click()
    {
        // The battle from the provider supplies both squad infos and the simulation result
        // provider. These build a single-wave battle location, and the game then changes to a
        // random scene of that location.
        var battle = provider.FightWithCurrentOpponent();
        var singleWaveBattle = new SingleWaveBattle(battle.PlayerBattleSquadInfo, battle.OpponentBattleSquadInfo);
        var singleWaveBattleLocation = new SingleWaveBattleLocation(GameContext.Game, singleWaveBattle, battle.SimulationResultProvider);

        GameContext.Game.ChangeLocation(singleWaveBattleLocation, singleWaveBattleLocation.GetRandomLocationScene(), false);
    }
}
