/*
 * Resolves tutorial location names to composite TutorialLocation objects, building each one on its
 * first request and caching it in a dictionary. CreateLocation checks the cache, calls
 * RegisterTutorialLocation on a miss, and then looks again. Each Register method builds a set of
 * conditions and stores them, combined in Intersection mode, under its name. The list overload
 * resolves names one by one and wraps the results in a new, uncached MultiTutorialLocation with
 * the caller's combine mode. Names with no switch case are never cached, so each request for one
 * logs two errors and returns an empty union.
 */
using System.Collections.Generic;
using Tutorial;

public sealed class TutorialLocationsFactory : ITutorialLocationsFactory
{
    /// <summary>
    /// This cache maps each name to its composed location. Entries are added only by
    /// RegisterLocation and never removed, so every later request for a name returns the same
    /// instance together with any state that instance captured.
    /// </summary>
    private readonly Dictionary<string, TutorialLocation> locations = new Dictionary<string, TutorialLocation>();

    public TutorialLocationsFactory()
    {
    }

    public TutorialLocation CreateLocation(string locationName)
    {
        // ContainsKey throws on a null name. On a miss, the switch must store the location under
        // exactly the requested key; otherwise the next request would register again, and
        // Dictionary.Add would throw on the duplicate key.
        if (!this.locations.ContainsKey(locationName))
        {
            this.RegisterTutorialLocation(locationName);
        }

        // The second check is needed because unknown names fall through the switch without adding
        // anything.
        if (this.locations.ContainsKey(locationName))
        {
            return this.locations[locationName];
        }

        Logger.LogError($"Tutorial location {locationName} is not registered.", "TUTORIAL");
        // The empty fallback is created fresh and never cached, so every request for an unknown
        // name retries registration and logs both errors again.
        return new MultiTutorialLocation(LocationsCombineMode.Union, new TutorialLocation[0]);
    }

    public TutorialLocation CreateLocation(IEnumerable<string> locationsNames, LocationsCombineMode locationsCombineMode)
    {
        List<TutorialLocation> locations = new List<TutorialLocation>();
        // Names keep their order. A name listed twice adds the same cached instance twice, and an
        // empty list gives a container with no members.
        foreach (string locationName in locationsNames)
        {
            TutorialLocation location = this.CreateLocation(locationName);
            locations.Add(location);
        }

        // The outer container is new on every call, unlike the named parts inside it.
        return new MultiTutorialLocation(locationsCombineMode, locations);
    }

    private void RegisterTutorialLocation(string locationName)
    {
        switch (locationName)
        {
            case "BaseOverviewScreen": 
                this.RegisterBaseOveriviewLocaion();
                break;
            case "PveCampaignSelectScreen":
                this.RegisterPveCampaignSelectLocaion();
                break;
            case "PveMissionSelectScreen":
                this.RegisterPveMissionSelectLocaion();
                break;
            case "FightingSquadPreviewScreen":
                this.RegisterFightingSquadPreviewLocaion();
                break;
            case "MissionMapScreen":
                this.RegisterMissionMapLocation();
                break;
            case "MissionMapReady":
                this.RegisterMissionMapReadyLocation();
                break;
            case "MissionMapMovingAcross":
                this.RegisterMissionMapMovingAcrossLocation();
                break;
            case "BattleSetupScreen":
                this.RegisterBattleSetupScreenLocation();
                break;
            case "BattleSetup":
                this.RegisterBattleSetupLocation();
                break;
            case "PlayerSoldierPreviewScreen":
                this.RegisterPlayerSoldierPreviewScreenLocation();
                break;
            case "SoldierTrainingMenu":
                this.RegisterSoldierTrainingMenuLocation();
                break;
            case "SoldierTrainingInitialized":
                this.RegisterSoldierTrainingInitializedLocation();
                break;
            case "SoldierEquipmentMenu":
                this.RegisterSoldierEquipmentMenuLocation();
                break;
            case "EquipmentInventory":
                this.RegisterEquipmentInventoryLocation();
                break;
            case "EquipmentInfo":
                this.RegisterEquipmentInfoLocation();
                break;
            case "PveMissionSelectScreenEasyDifficulty":
                this.RegisterPveMissionSelectScreenEasyDifficultyLocation();
                break;
            case "SoldierSelected":
                this.RegisterSoldierSelectedLocation();
                break;
            case "BattleSoldierContextMenu":
                this.RegisterBattleSoldierContextMenuLocation();
                break;
            case "MissionCompletionRewardPopup":
                this.RegisterMissionCompletionRewardPopupLocation();
                break;
            case "MissionExplorationRewardPopup":
                this.RegisterMissionExplorationRewardPopupLocation();
                break;
            default:
                // This error is logged under UNGROUPED; CreateLocation then logs a second one
                // under TUTORIAL.
                Logger.LogError($"Cannot create location {locationName}.", "UNGROUPED");
                break;
        }
    }

    private void RegisterBaseOveriviewLocaion()
    {
        // ScreenTutorialLocation defaults to disallowing popups, so this entry and every
        // screen-based entry below are not current while any popup is open.
        TutorialLocation screenLocation = new ScreenTutorialLocation(typeof(BaseOverviewScreen));

        this.RegisterLocation("BaseOverviewScreen", screenLocation);
    }

    private void RegisterPveCampaignSelectLocaion()
    {
        TutorialLocation screenLocation = new ScreenTutorialLocation(typeof(MissionSelectionScreen));
        // This uses the same screen type as the mission select entry; the campaign selection view
        // tag condition is what tells the two apart.
        var campaignSelectionLocation = new TaggedTutorialLocation(GameObjectTagName.PveCampaignSelectionView);

        this.RegisterLocation("PveCampaignSelectScreen", screenLocation, campaignSelectionLocation);
    }

    private void RegisterPveMissionSelectLocaion()
    {
        TutorialLocation screenLocation = new ScreenTutorialLocation(typeof(MissionSelectionScreen));
        TutorialLocation missionSelectionLocation = new TaggedTutorialLocation(GameObjectTagName.PveMissionSelectionView);
        var campaignListLocation = new MissionSelectionLocation(GameObjectTagName.PveCampaignFirstMissionView);

        this.RegisterLocation("PveMissionSelectScreen", screenLocation, missionSelectionLocation, campaignListLocation);
    }

    private void RegisterPveMissionSelectScreenEasyDifficultyLocation()
    {
        var screenLocation = new ScreenTutorialLocation(typeof(MissionSelectionScreen));
        var missionSelectionLocation = new TaggedTutorialLocation(GameObjectTagName.PveMissionSelectionView);
        var campaignListLocation = new MissionSelectionLocation(GameObjectTagName.PveCampaignFirstMissionView);
        // Repeats the PveMissionSelectScreen conditions and adds a check for Easy difficulty on
        // the mission selection view. The first three conditions are new instances, not the cached
        // ones.
        var difficultyLocation = new PveCampaignSelectionDifficultyLocation(GameObjectTagName.PveMissionSelectionView, Dranera.Troopers.Common.Difficulty.Easy);
       
        this.RegisterLocation("PveMissionSelectScreenEasyDifficulty", screenLocation, missionSelectionLocation, campaignListLocation, difficultyLocation);
    }

    private void RegisterFightingSquadPreviewLocaion()
    {
        TutorialLocation screenLocation = new ScreenTutorialLocation(typeof(FightingSquadPreviewScreen));

        this.RegisterLocation("FightingSquadPreviewScreen", screenLocation);
    }

    private void RegisterMissionMapLocation()
    {
        TutorialLocation screenLocation = new ScreenTutorialLocation(typeof(MissionMapScreen));

        this.RegisterLocation("MissionMapScreen", screenLocation);
    }

    private void RegisterBattleSetupScreenLocation()
    {
        TutorialLocation screenLocation = new ScreenTutorialLocation(typeof(BattleSetupScreen));
        var battleSetupLocation = new BattleSetupLocation(GameObjectTagName.BattleSetupView);

        this.RegisterLocation("BattleSetupScreen", screenLocation, battleSetupLocation);
    }

    private void RegisterBattleSetupLocation()
    {
        // BattleSetup is built from the same conditions as BattleSetupScreen, but it is registered
        // under a second name with separate instances.
        TutorialLocation screenLocation = new ScreenTutorialLocation(typeof(BattleSetupScreen));
        var battleSetupLocation = new BattleSetupLocation(GameObjectTagName.BattleSetupView);

        this.RegisterLocation("BattleSetup", screenLocation, battleSetupLocation);
    }

    private void RegisterMissionMapReadyLocation()
    {
        // GameContext.Game is read once, at first registration, and the cached location keeps that
        // reference for all later checks.
        TutorialLocation mapReadyLocation = new MissionMapReadyLocation(GameContext.Game, GameObjectTagName.MissionMapScreen);
        TutorialLocation screenLocation = new ScreenTutorialLocation(typeof(MissionMapScreen));

        this.RegisterLocation("MissionMapReady", screenLocation, mapReadyLocation);
    }

    private void RegisterMissionMapMovingAcrossLocation()
    {
        TutorialLocation mapExplorationLocation = new MissionMapMovingAcrossLocation(GameContext.Game, GameObjectTagName.MissionMapScreen);
        // The screen condition adds the popup rule and the screen-type check to the battle and
        // exploration checks.
        TutorialLocation screenLocation = new ScreenTutorialLocation(typeof(MissionMapScreen));

        this.RegisterLocation("MissionMapMovingAcross", screenLocation, mapExplorationLocation);
    }

    private void RegisterPlayerSoldierPreviewScreenLocation()
    {
        TutorialLocation screenLocation = new ScreenTutorialLocation(typeof(PlayerSoldierPreviewScreen));

        this.RegisterLocation("PlayerSoldierPreviewScreen", screenLocation);
    }

    private void RegisterSoldierTrainingMenuLocation()
    {
        TutorialLocation screenLocation = new ScreenTutorialLocation(typeof(PlayerSoldierPreviewScreen));
        // The switcher condition chooses which right-side tab must be showing: Training here,
        // Equipment for the equipment entries.
        TutorialLocation switcherLocation = new PlayerSoldierPreviewMenuLocation(GameObjectTagName.PlayerSoldierPreviewMenuSwitcher, PlayerSoldierPreviewMainView.RightSideTab.Training);

        this.RegisterLocation("SoldierTrainingMenu", screenLocation, switcherLocation);
    }

    private void RegisterSoldierTrainingInitializedLocation()
    {
        TutorialLocation screenLocation = new ScreenTutorialLocation(typeof(PlayerSoldierPreviewScreen));
        TutorialLocation switcherLocation = new PlayerSoldierPreviewMenuLocation(GameObjectTagName.PlayerSoldierPreviewMenuSwitcher, PlayerSoldierPreviewMainView.RightSideTab.Training);
        // The army and the player are read from the global context once, at first registration,
        // and kept by the cached location.
        TutorialLocation trainingInitializedLocation = new SoldierTrainingInitializedLocation(GameContext.Game.Player.Army, GameContext.Game.Player);

        this.RegisterLocation("SoldierTrainingInitialized", screenLocation, switcherLocation, trainingInitializedLocation);
    }

    private void RegisterSoldierEquipmentMenuLocation()
    {
        TutorialLocation screenLocation = new ScreenTutorialLocation(typeof(PlayerSoldierPreviewScreen));
        TutorialLocation switcherLocation = new PlayerSoldierPreviewMenuLocation(GameObjectTagName.PlayerSoldierPreviewMenuSwitcher, PlayerSoldierPreviewMainView.RightSideTab.Equipment);

        this.RegisterLocation("SoldierEquipmentMenu", screenLocation, switcherLocation);
    }

    private void RegisterEquipmentInventoryLocation()
    {
        TutorialLocation screenLocation = new ScreenTutorialLocation(typeof(PlayerSoldierPreviewScreen));
        TutorialLocation switcherLocation = new PlayerSoldierPreviewMenuLocation(GameObjectTagName.PlayerSoldierPreviewMenuSwitcher, PlayerSoldierPreviewMainView.RightSideTab.Equipment);
        TutorialLocation inventoryLocation = new EquipmentInventoryLocation(GameObjectTagName.EquipmentWorkshopAccessView);

        this.RegisterLocation("EquipmentInventory", screenLocation, switcherLocation, inventoryLocation);
    }

    private void RegisterEquipmentInfoLocation()
    {
        // This entry has only a popup condition and no screen check, so it does not depend on
        // which screen is underneath.
        TutorialLocation inventoryLocation = new PopupTutorialLocation(typeof(PopupEquipmentInfo));

        this.RegisterLocation("EquipmentInfo", inventoryLocation);
    }

    private void RegisterSoldierSelectedLocation()
    {
        // Attacker is the only camp for which SoldierSelectedLocation can report true.
        TutorialLocation inventoryLocation = new SoldierSelectedLocation(Dranera.Troopers.Common.Simulation.Camp.Attacker);

        this.RegisterLocation("SoldierSelected", inventoryLocation);
    }

    private void RegisterBattleSoldierContextMenuLocation()
    {
        // There is no screen-type condition here, so the popup rule of ScreenTutorialLocation does
        // not apply to this entry.
        var battleSetupLocation = new BattleSetupLocation(GameObjectTagName.BattleSetupView);
        var actionContextMenuLocation = new BattleSoldierContextMenuLocation(GameObjectTagName.BattleSoldierActionContextMenu);

        this.RegisterLocation("BattleSoldierContextMenu", battleSetupLocation, actionContextMenuLocation);
    }

    private void RegisterMissionCompletionRewardPopupLocation()
    {
        var popupLocation = new PopupTutorialLocation(typeof(PopupMissionCampaignReward));
        var closeButtonLocation = new TaggedTutorialLocation(GameObjectTagName.MissionRewardViewCloseButton);
        // The completion and exploration entries differ only in the reward view status they
        // require; both also need the reward popup and the close button tag condition.
        var completionVisualizationLocation = new MissionRewardTypeVisualizationLocation(GameObjectTagName.MissionRewardView, MissionCampaignRewardView.ViewStatus.Complete);

        this.RegisterLocation("MissionCompletionRewardPopup", popupLocation, closeButtonLocation, completionVisualizationLocation);
    }

    private void RegisterMissionExplorationRewardPopupLocation()
    {
        var popupLocation = new PopupTutorialLocation(typeof(PopupMissionCampaignReward));
        var closeButtonLocation = new TaggedTutorialLocation(GameObjectTagName.MissionRewardViewCloseButton);
        var explorationVisualizationLocation = new MissionRewardTypeVisualizationLocation(GameObjectTagName.MissionRewardView, MissionCampaignRewardView.ViewStatus.Explored);

        this.RegisterLocation("MissionExplorationRewardPopup", popupLocation, closeButtonLocation, explorationVisualizationLocation);
    }

    private void RegisterLocation(string key, params TutorialLocation[] locationConditions)
    {
        // Dictionary.Add throws if the key already exists. The ContainsKey guard in CreateLocation
        // prevents this as long as each key matches its switch case.
        var location = new MultiTutorialLocation(LocationsCombineMode.Intersection, locationConditions);
        this.locations.Add(key, location);
    }
}
