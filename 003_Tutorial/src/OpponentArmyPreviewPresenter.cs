/*
 * Runs the arena opponent preview. The presenter asks the provider for an opponent and starts a
 * map scan at the same time. The opponent's army is shown only when a scan finishes and an
 * opponent has already arrived. Two fields hold the shared state: currentOpponent, which is null
 * until the provider's OpponentLoaded event fires, and opponentLoadFailed, which ends the scan
 * loop. The constructor subscribes to the provider, the slots controller, the view, the scanner,
 * the player and the arena timer. Clear must be called to remove those subscriptions before the
 * presenter is dropped.
 */
using System;
using Dranera.Troopers.Communication;

public sealed class OpponentArmyPreviewPresenter
{
    private readonly OpponentArmySlotsController opponentSlotsController;
    private readonly IMilitaryBaseCameraNavigation cameraNavigation;
    private readonly ISoldiersPreview preview;
    private readonly OpponentArmyPreviewView view;
    private readonly SlotsLineNavigation slotsLineNavigation;

    private IArenaOpponentsProvider provider;

    private ArenaOpponent currentOpponent;
    private bool opponentLoadFailed;
    private int squadPower;
    private IArena arena;

    public OpponentArmyPreviewPresenter(
        IArenaOpponentsProvider provider,
        OpponentArmySlotsController opponentSlotsController,
        SlotsLineNavigation slotsLineNavigation,
        OpponentArmyPreviewView view,
        int squadPower,
        IArena arena,
        IMilitaryBaseCameraNavigation cameraNavigation)
    {
        this.provider = provider;
        this.opponentSlotsController = opponentSlotsController;
        this.view = view;
        this.slotsLineNavigation = slotsLineNavigation;
        this.squadPower = squadPower;
        this.arena = arena;
        this.cameraNavigation = cameraNavigation;

        // The soldier preview works on the same slots controller and line navigation, so focusing
        // on a soldier moves the same camera line this presenter releases.
        preview = new OpponentArmySoldiersPreview(opponentSlotsController, slotsLineNavigation);

        // Each subscription here has a matching removal in Clear. Removing a new delegate instance
        // works because C# delegates compare equal by target and method.
        provider.OpponentLoaded += new Action<ArenaOpponent>(Provider_OpponentLoaded);
        provider.OpponentFailedToLoad += new Action(Provider_OpponentFailedToLoad);
        opponentSlotsController.SoldierSelected += new Action<SoldierDispositionInfo>(OpponentSlotsControllerr_SoldierSelected);
        view.BackButtonClicked += new Action(View_BackButtonClicked);
        view.ForwardButtonClicked += new Action(View_ForwardButtonClicked);
        view.RerollButtonClicked += new Action(View_RerollButtonClicked);
        view.OpponentProfileButtonClicked += new Action(View_OpponentProfileButtonClicked);
        MapScanner.ScanFinished += new Action(MapScanner_ScanFinished);
        Player.Updated += new Action(Player_Updated);
        arena.CountdownTimer.ProcessCompleted += new Action<Runnable>(CountdownTimer_ProcessCompleted);
    }

    private MapScanner MapScanner
    {
        get { return Singleton<MapScanner>.Instance; }
    }

    private Player Player
    {
        get { return GameContext.Game.Player; }
    }

    /// <summary>
    /// A null opponent means a fresh entry, so the slots are reset and a load starts. Otherwise the
    /// user is returning from the soldier screen, and the kept opponent's view just fades back in.
    /// </summary>
    public void Present()
    {
        if (currentOpponent == null)
        {
            opponentSlotsController.HideBackground();
            opponentSlotsController.ShowSoldiers();
            opponentSlotsController.ShowBackground(true);
            opponentSlotsController.ClearSoldiers();
            LoadOpponent();
        }
        else
        {
            view.Show(true);
        }
    }

    /// <summary>
    /// Hide keeps currentOpponent, so the next Present shows the same opponent again without
    /// reloading.
    /// </summary>
    public void Hide()
    {
        view.Hide(false);

        opponentSlotsController.HideBackground();
        opponentSlotsController.HideSoldiers();
    }

    public void Clear()
    {
        provider.OpponentLoaded -= new Action<ArenaOpponent>(Provider_OpponentLoaded);
        provider.OpponentFailedToLoad -= new Action(Provider_OpponentFailedToLoad);
        opponentSlotsController.SoldierSelected -= new Action<SoldierDispositionInfo>(OpponentSlotsControllerr_SoldierSelected);
        view.BackButtonClicked -= new Action(View_BackButtonClicked);
        view.ForwardButtonClicked -= new Action(View_ForwardButtonClicked);
        view.RerollButtonClicked -= new Action(View_RerollButtonClicked);
        view.OpponentProfileButtonClicked -= new Action(View_OpponentProfileButtonClicked);
        MapScanner.ScanFinished -= new Action(MapScanner_ScanFinished);
        Player.Updated -= new Action(Player_Updated);
        arena.CountdownTimer.ProcessCompleted -= new Action<Runnable>(CountdownTimer_ProcessCompleted);
    }

    /// <summary>
    /// Clearing currentOpponent here makes the next Present request a new opponent.
    /// </summary>
    public void ProcessBack()
    {
        currentOpponent = null;
        preview.HideCurrent();
        opponentSlotsController.ClearSoldiers();
        opponentSlotsController.HideSoldiers();
        opponentSlotsController.HideBackground();
        MenuScreensController.Back();
    }

    /// <summary>
    /// Input stays disabled until a scan finishes with an opponent or the load fails. The request
    /// is made before the scan starts, so the opponent may arrive while the scan is running.
    /// </summary>
    private void LoadOpponent()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.DisableInput();
        currentOpponent = null;
        opponentLoadFailed = false;
        provider.RequestOpponent();
        view.Hide(false);
        MapScanner.StartScan();
    }

    /// <summary>
    /// Unlike LoadOpponent, a reroll hides the soldiers already on display and fades the view out
    /// instead of hiding it instantly.
    /// </summary>
    private void RerollOpponent()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.DisableInput();
        currentOpponent = null;
        opponentSlotsController.HideSoldiers();
        opponentLoadFailed = false;
        provider.RerollOpponent();
        view.Hide(true);
        MapScanner.StartScan();
    }

    private void Provider_OpponentLoaded(ArenaOpponent opponent)
    {
        currentOpponent = opponent;
    }

    private void Provider_OpponentFailedToLoad()
    {
        // Setting this flag stops the scan loop in MapScanner_ScanFinished. The popup's confirm
        // action calls ProcessBack.
        opponentLoadFailed = true;
        PersistentGenericSingleton<ProgressHUD>.Instance.EnableInput();
        ShowOpponentFailedToLoadNotification();
    }

    /// <summary>
    /// If the opponent hasn't arrived yet, the scan restarts and repeats until it does or the
    /// load fails.
    /// </summary>
    private void MapScanner_ScanFinished()
    {
        if (currentOpponent == null)
        {
            if (!opponentLoadFailed)
            {
                MapScanner.StartScan();
            }
            return;
        }

        // The opponent is ready: input is re-enabled, the slots are filled with its fighters, the
        // view is set up with the player's squadPower, the camera line is released and the view
        // fades in.
        PersistentGenericSingleton<ProgressHUD>.Instance.EnableInput();
        opponentSlotsController.SetSoldiers(currentOpponent.FightingSquad.GetFighters());
        opponentSlotsController.ShowSoldiers();
        view.Setup(currentOpponent, squadPower);
        slotsLineNavigation.Release(true);
        view.Show(true);
    }

    private void ShowOpponentFailedToLoadNotification()
    {
        string title = Loc.GetTranslation("PopupMisc", "NoArenaOpponentTitle");
        string message = Loc.GetTranslation("PopupMisc", "NoArenaOpponentMessage");
        PopupManager.ShowActionConfirmationDialog(title, message, new Action(ProcessBack));
    }

    /// <summary>
    /// Focuses the camera on the chosen soldier and hands over to the soldier screen.
    /// currentOpponent is kept, so returning calls Present's show-only branch.
    /// </summary>
    private void OpponentSlotsControllerr_SoldierSelected(SoldierDispositionInfo dispositionInfo)
    {
        preview.SwitchCurrentSoldier(dispositionInfo.SoldierPassport);
        preview.ShowCurrent();
        view.Hide(true);
        MenuScreensController.MilitaryBase.ShowOpponentSoldier(preview, currentOpponent, provider, arena);
    }

    private void View_BackButtonClicked()
    {
        ProcessBack();
    }

    private string GetExpiredPopupMessage()
    {
        return Loc.GetTranslation("PopupMisc", "ArenaExpiredMessage");
    }

    private string GetExpiredPopupTitle()
    {
        return Loc.GetTranslation("PopupMisc", "ArenaExpiredTitle");
    }

    /// <summary>
    /// Navigation is instant, so the callback runs right after Forward returns.
    /// </summary>
    private void NavigateToBaseOverview(Action onNavigationFinished)
    {
        var options = new CameraNavigationOptionsSet(CameraNavigationParameterlessOption.InstantNavigation);
        cameraNavigation.Forward(MilitaryBaseCameraAnchorId.BaseOverview, options);
        onNavigationFinished();
    }

    /// <summary>
    /// Shown when the arena countdown completes. Confirming moves the camera to the base overview
    /// and shows that screen.
    /// </summary>
    private void ShowExpiredPopup()
    {
        string title = GetExpiredPopupTitle();
        string message = GetExpiredPopupMessage();
        Action onPopupClosed = delegate
        {
            NavigateToBaseOverview(MenuScreensController.MilitaryBase.ShowBaseOverview);
        };

        PopupManager.ShowActionConfirmationDialog(title, message, onPopupClosed);
    }

    private void CountdownTimer_ProcessCompleted(Runnable runnable)
    {
        ShowExpiredPopup();
    }

    /// <summary>
    /// Builds a single-wave battle from the provider's player and opponent squad info, then
    /// switches the game to a random scene for that location.
    /// </summary>
    private void View_ForwardButtonClicked()
    {
        var battleProvider = provider.FightWithCurrentOpponent();
        var wave = new SingleWaveBattle(battleProvider.PlayerBattleSquadInfo, battleProvider.OpponentBattleSquadInfo);

        var location = new SingleWaveBattleLocation(GameContext.Game, wave, battleProvider.SimulationResultProvider);
        
        string sceneName = location.GetRandomLocationScene();
        GameContext.Game.ChangeLocation(location, sceneName, false);
    }

    private void View_RerollButtonClicked()
    {
        RerollOpponent();
    }

    private void View_OpponentProfileButtonClicked()
    {
        // Reads currentOpponent.Id, so this relies on an opponent being loaded. The profile
        // arrives through the callback.
        Player.PlayerProfilesManager.GetPlayerProfile(currentOpponent.Id, delegate (PlayerProfile profile)
        {
            PopupManager.ShowPlayerProfile(profile, false);
        });
    }

    private void Player_Updated()
    {
        // A player update while no opponent is held starts a new load.
        if (currentOpponent == null)
        {
            LoadOpponent();
        }
    }
}
