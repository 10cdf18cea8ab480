/*
 * Runs a mission's map screen. Setup either hands an active battle to the battle location or shows
 * the map, building it first when needed, and Reset tears that state down. While the map is being
 * built, positioning runs in top focusing mode and interaction stays off. When the initializer
 * reports the build finished, positioning becomes static and exploration starts, which fades out
 * the overlay, starts the environment simulation and enables interaction. A battle started by
 * exploration saves the positioning state before BattleStarted is raised.
 */
using System;
using Dranera.Troopers.Common.MissionMap;
using Dranera.Unity;

public sealed class MissionMapInfrastructure : IMissionMapInfrastructure
{
    private const float FADE_OUT_DURATION = 0.3f;
    private const float INITIAL_INERACTION_DISABLE_DURATION = 0.5f;

    private readonly MissionMapInitializer mapInitializer;
    private readonly MissionMapPositioning mapPositioning;
    private readonly MissionMapExplorationManager explorationManager;
    private readonly MissionMapEnvironmentController mapEnvironmentController;
    private readonly MissionMapInteraction mapInteraction;

    private IMission mission;

    public MissionMapInfrastructure(MissionMapInitializer mapInitializer, MissionMapPositioning mapPositioning, MissionMapExplorationManager explorationManager, MissionMapEnvironmentController mapEnvironmentController, MissionMapInteraction mapInteraction)
    {
        AssertUtils.NotNull(mapInitializer, "mapInitializer");
        AssertUtils.NotNull(mapPositioning, "mapPositioning");
        AssertUtils.NotNull(explorationManager, "explorationManager");
        AssertUtils.NotNull(mapEnvironmentController, "mapWeatherController");
        AssertUtils.NotNull(mapInteraction, "mapInteraction");

        this.mapInitializer = mapInitializer;
        this.mapPositioning = mapPositioning;
        this.explorationManager = explorationManager;
        this.mapEnvironmentController = mapEnvironmentController;
        this.mapInteraction = mapInteraction;

        mapInitializer.MapConstructionFinished += MapConstruction_Finished;
    }

    public event Action BattleStarted;

    public bool IsExplorationReady
    {
        get { return explorationManager != null; }
    }

    public bool IsExplorationInProgress
    {
        get { return IsExplorationReady && explorationManager.IsExplorationInProgress; }
    }

    public void Setup(IMission mission)
    {
        SetMission(mission);
        // Interaction stays off until exploration starts, either right away for an already built
        // map or after construction finishes.
        DisableMapInteraction();
        SetupDelayed(mission);
    }

    public void Reset()
    {
        ResetMission();

        // Only an unfinished construction is stopped; a map that is already built is kept.
        mapInitializer.StopMapConstruction();

        explorationManager.Stop();
        // The clouds fly only once the map is built.
        if (mapInitializer.IsMapConstructed)
        {
            mapEnvironmentController.StopSimulation();
        }

        mapPositioning.SetPositioningMode(MissionMapPositioningMode.Static);

        mapInteraction.Clear();
    }

    private void SetupDelayed(IMission mission)
    {
        // An active battle takes priority, and the map is neither shown nor built on that path.
        MissionState missionState = mission.Explorer.MissionState;
        if (missionState.IsBattleActive)
        {
            ShowBattle(missionState.BattleContext);
        }
        else
        {
            ShowMap(mission.GetVisualizationDataProvidier());
        }
    }

    private void SetMission(IMission mission)
    {
        this.mission = mission;
        mission.StateDesynchronized += Mission_StateDesynchronized;
    }

    private void ResetMission()
    {
        if (mission != null)
        {
            mission.StateDesynchronized -= Mission_StateDesynchronized;
        }

        mission = null;
    }

    private void ShowMap(IMissionMapVisualizationDataProvider missionMapVisualizationDataProvider)
    {
        if (mapInitializer.IsMapConstructed)
        {
            // Stopping first removes the BattleStarted handler that StartMissionExploration adds,
            // so the restart does not attach it a second time.
            StopMissionExploration();
            StartMissionExploration(mapInitializer.GetExplorableMap());
            // Interaction, just enabled by StartMissionExploration, is turned off again for half a
            // second.
            DisableMapInteractionTemporary(INITIAL_INERACTION_DISABLE_DURATION);
        }
        else
        {
            StartMapConstruction(missionMapVisualizationDataProvider);
        }
    }

    private void ShowBattle(BattleContext battleContext)
    {
        // The cast throws if the current location is not a MissionBattleLocation.
        var location = (MissionBattleLocation)GameContext.Game.CurrentLocation;
        location.StartBattle(battleContext);
    }

    private void StartMissionExploration(IExplorableMap explorableMap)
    {
        var camerasFadeController = LazySingleton<CamerasFadeController>.Instance;
        camerasFadeController.FadeOutOverlay(FADE_OUT_DURATION);

        explorationManager.BattleStarted += ExplorationManager_BattleStarted;
        // Reads the mission set by Setup; after Reset that field is null.
        explorationManager.Start(explorableMap, mission.Explorer, mission.MissionSquadPreparationController);
        mapEnvironmentController.StartSimulation(mapPositioning.PositioningStateTracker, explorableMap.Map.Wireframe);

        EnableMapInteraction();
    }

    private void StopMissionExploration()
    {
        explorationManager.BattleStarted -= ExplorationManager_BattleStarted;
        explorationManager.Stop();
        mapEnvironmentController.StopSimulation();
    }

    private void StartMapConstruction(IMissionMapVisualizationDataProvider mapVisualizationDataProvider)
    {
        // The construction must exist before GetMapWireframe is called below, because the
        // initializer reads the wireframe from it.
        mapInitializer.StartMapConstruction(mapVisualizationDataProvider);

        MapVisualizationData mapVisualizationData = mapVisualizationDataProvider.GetMapVisualizationData();
        // The provider's default zoom and normalised position are cast to float to form the
        // default positioning state.
        var defaultMapState = new MissionMapPositioningState((float)mapVisualizationData.DefaultZoom, (float)mapVisualizationData.DefaultPositionNormX, (float)mapVisualizationData.DefaultPositionNormY);
        mapPositioning.SetMap(mapInitializer.GetMapWireframe(), defaultMapState);
        mapPositioning.SetPositioningMode(MissionMapPositioningMode.MapTopFocusing);
    }

    private void EnableMapInteraction()
    {
        mapInteraction.IsEnabled = true;
    }

    private void DisableMapInteraction()
    {
        mapInteraction.IsEnabled = false;
    }

    private void DisableMapInteractionTemporary(float duration)
    {
        // Runs in order: disable now, wait the given number of seconds, then enable again.
        ExecutingAction[] actions =
        {
            new FunctionalityAction(DisableMapInteraction),
            new WaitForSecondsAction(duration),
            new FunctionalityAction(EnableMapInteraction)
        };
        ExecutingAction.ExecuteSequence(actions);
    }

    private void MapConstruction_Finished()
    {
        IExplorableMap explorableMap = mapInitializer.GetExplorableMap();
        // Top focusing ends here, before exploration starts on the finished map.
        mapPositioning.SetPositioningMode(MissionMapPositioningMode.Static);

        StartMissionExploration(explorableMap);
    }

    private void Mission_StateDesynchronized()
    {
        // Before the map is built the event is ignored, because exploration starts anyway when
        // construction finishes.
        if (mapInitializer.IsMapConstructed)
        {
            // Interaction is cleared before exploration restarts on a freshly initialised
            // explorable map.
            mapInteraction.Clear();
            StopMissionExploration();
            StartMissionExploration(mapInitializer.GetExplorableMap());
            DisableMapInteractionTemporary(INITIAL_INERACTION_DISABLE_DURATION);
        }
    }

    private void ExplorationManager_BattleStarted()
    {
        // The positioning state is saved before any subscriber reacts to the battle.
        mapPositioning.SaveState();
        OnBattleStarted();
    }

    private void OnBattleStarted()
    {
        Action handler = BattleStarted;
        if (handler != null) handler();
    }
}
