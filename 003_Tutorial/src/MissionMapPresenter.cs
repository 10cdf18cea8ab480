/// <summary>
/// Connects a mission map view to the running mission and its battle location. The constructor
/// subscribes to the view's suspend, leave and stash events for the presenter's whole life.
/// ShowView adds mission listeners and Reset removes them, so the two are expected to alternate.
/// ShowView also checks for expiry, shows the top panel and refreshes the soldier views, stash
/// counter and leave state; each mission event then refreshes only the parts it affects.
/// </summary>
public sealed class MissionMapPresenter
{
    private readonly MissionBattleLocation location;
    private readonly MissionMapView view;
    private readonly IMission mission;
    /// <summary>
    /// Only SaveState is used here, called right before leaving the map on suspension.
    /// </summary>
    private IMissionMapPositioningStateStorageWriteAccess mapMissionMapPositioningStateStorage;

    public MissionMapPresenter(
        MissionBattleLocation location, MissionMapView view, IMission mission, IMissionMapPositioningStateStorageWriteAccess mapMissionMapPositioningStateStorage)
    {
        this.location = location;
        this.view = view;
        this.mission = mission;
        this.mapMissionMapPositioningStateStorage = mapMissionMapPositioningStateStorage;

        view.MissionSuspended += View_MissionSuspended;
        view.MissionLeft += View_MissionLeft;
        view.StashSelected += View_StashSelected;
    }

    public void ShowView()
    {
        // The expiry check only opens a popup; the rest of ShowView still runs and fills the view.
        CheckExpiration();
        Singleton<TopPanelPresenter>.Instance.Show(false);
        AddEventHandlers();
        UpdateView();
    }

    public void Reset()
    {
        Singleton<TopPanelPresenter>.Instance.Hide(false);
        RemoveEventHandlers();
    }

    private void AddEventHandlers()
    {
        mission.Stash.ContentsChanged += MissionStash_ContentsChanged;
        mission.Explorer.NodeExplored += MissionExplorer_NodeExplored;
        mission.StateDesynchronized += Mission_StateDesynchronized;
        mission.MissionSquadPreparationController.ConsumablesStateProvider.ConsumableItemsChanged += MissionSquadPreparationController_ConsumableItemsChanged;
        mission.MissionSquadPreparationController.Updated += MissionSquadPreparationController_Updated;
    }

    private void RemoveEventHandlers()
    {
        mission.Stash.ContentsChanged -= MissionStash_ContentsChanged;
        mission.Explorer.NodeExplored -= MissionExplorer_NodeExplored;
        mission.StateDesynchronized -= Mission_StateDesynchronized;
        mission.MissionSquadPreparationController.ConsumablesStateProvider.ConsumableItemsChanged -= MissionSquadPreparationController_ConsumableItemsChanged;
        mission.MissionSquadPreparationController.Updated -= MissionSquadPreparationController_Updated;
    }

    private void UpdateView()
    {
        SetupSquadForSquadFighters();
        view.ShowSoldierViews(mission.MissionSquadPreparationController);
        UpdateStashCounter(mission.Stash.ItemsCount);
        UpdateLeaveMissionState();
    }

    private void SetupSquadForSquadFighters()
    {
        // The squad is taken from the player's PvE progress rather than from the mission, and each
        // fighter's synergy skills state is recomputed against that whole squad.
        var squad = GameContext.Game.Player.PvEProgress.FightingSquad;
        foreach (PlayerSoldier fighter in squad.GetFighters())
        {
            fighter.UpdateSynergySkillsState(squad);
        }
    }

    private void FadeInCameras()
    {
        LazySingleton<CamerasFadeController>.Instance.FadeInOverlay(0f);
    }

    private void UpdateStashCounter(int counter)
    {
        view.UpdateStashCounter(counter);
    }

    private void UpdateLeaveMissionState()
    {
        view.UpdateLeaveMissionState(mission.CanLeaveMissionSafely);
    }

    private void LeaveMission()
    {
        location.LeaveMission();
    }

    private void SuspendMission()
    {
        // The positioning state is saved before the location changes.
        mapMissionMapPositioningStateStorage.SaveState();
        location.GoToCommandCenter();
    }

    private void CheckExpiration()
    {
        // A null selected mission key is treated as an expired mission.
        if (GameContext.Game.Player.PvEProgress.SelectedMissionKey == null)
        {
            ShowMissionExpiredPopup();
        }
    }

    private void ShowMissionExpiredPopup()
    {
        var title = Loc.GetTranslation("Mission", "MissionExpiredTitle");
        var message = Loc.GetTranslation("Mission", "MissionExpiredMessage");
        // GoToCommandCenter is passed as the dialog's callback, so the move to the military base
        // is tied to the dialog.
        PopupManager.ShowActionConfirmationDialog(title, message, GoToCommandCenter);
    }

    private void GoToCommandCenter()
    {
        // A new MilitaryBaseLocation is built on each call and loaded together with the
        // MilitaryBase scene.
        var militaryBaseLocation = new MilitaryBaseLocation(GameContext.Game);
        GameContext.Game.ChangeLocation(militaryBaseLocation, Scene.MilitaryBase);
    }

    private void ShowStash()
    {
        // An empty stash opens no popup and shows a hint instead. The popup also receives whether
        // leaving is currently safe.
        if (mission.Stash.ItemsCount > 0)
        {
            PopupManager.ShowMissionStash(mission.Stash.Contents, mission.CanLeaveMissionSafely);
        }
        else
        {
            ShowEmptyStashHint();
        }
    }

    private static void ShowEmptyStashHint()
    {
        var hint = Loc.GetTranslation("Mission", "EmptyStashHint");
        Singleton<UIHintController>.Instance.ShowHint(hint, Constants.Colors.WHITE);
    }

    private void MissionSquadPreparationController_ConsumableItemsChanged()
    {
        view.UpdateTrooperActionsViews();
    }

    private void MissionSquadPreparationController_Updated()
    {
        view.ShowSoldierViews(mission.MissionSquadPreparationController);
    }

    private void MissionStash_ContentsChanged()
    {
        UpdateStashCounter(mission.Stash.ItemsCount);
    }

    /// <summary>
    /// Exploring a node can change whether leaving is safe. The event arguments are not used.
    /// </summary>
    private void MissionExplorer_NodeExplored(ExplorationEventArgs e)
    {
        UpdateLeaveMissionState();
    }

    /// <summary>
    /// A desync can change both the stash contents and the safe-leave state, so both are refreshed.
    /// </summary>
    private void Mission_StateDesynchronized()
    {
        UpdateStashCounter(mission.Stash.ItemsCount);
        UpdateLeaveMissionState();
    }

    private void View_MissionSuspended()
    {
        SuspendMission();
    }

    private void View_MissionLeft()
    {
        LeaveMission();
    }

    private void View_StashSelected()
    {
        ShowStash();
    }
}
