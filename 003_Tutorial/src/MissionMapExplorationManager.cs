/*
 * Drives exploration of the mission map. Start stores the map, explorer and squad controller,
 * listens for path selection and runs map setup. When setup finishes, the camera returns to its
 * default state and, 0.3 s later, the result at the current node is visualized; positioning goes
 * back to manual once that is done. Choosing a path starts a MissionMapExplorationFlow with the
 * camera tracking the player. Its events mark nodes explored and explain aborts; when it finishes,
 * it either raises BattleStarted or runs setup again. Stop resets setup, ends any flow or pending
 * visualization and unsubscribes.
 */
using System;

public sealed class MissionMapExplorationManager
{
    private const float INITIAL_EXPLORATION_VISUALIZATION_DELAY = 0.3f;

    private MissionMapChip playerChip;
    private MissionMapExplorationSetup mapExplorationSetup;
    private MissionMapExplorationVisualization mapExplorationVisualization;
    private IExplorableMap explorableMap;
    private IMissionExplorer explorer;
    private IMissionMapPositioning mapPositioning;
    private MissionSquadPreparationController missionSquadPreparationController;

    /// <summary>
    /// Non-null only while a path exploration runs; IsExplorationInProgress is based on it.
    /// </summary>
    private MissionMapExplorationFlow currentExploration;
    /// <summary>
    /// Pending delayed call to VisualizeInitialExploration; cleared when it fires or by Stop.
    /// </summary>
    private Dranera.Unity.ExecutingAction initialExploration;

    public event Action BattleStarted;

    public bool IsExplorationInProgress
    {
        get
        {
            return currentExploration != null;
        }
    }

    public MissionMapExplorationManager(IMissionMapPositioning mapPositioning, MissionMapChip playerChip, MissionMapExplorationSetup mapExplorationSetup, MissionMapExplorationVisualization mapExplorationVisualization)
    {
        this.mapPositioning = mapPositioning;
        this.playerChip = playerChip;
        this.mapExplorationSetup = mapExplorationSetup;
        this.mapExplorationVisualization = mapExplorationVisualization;
    }

    /// <summary>
    /// The fields are set before AddEventHandlers and SetupExploration because both read them. Only
    /// this first setup passes a finish callback, so the initial visualization runs once per Start.
    /// </summary>
    public void Start(IExplorableMap explorableMap, IMissionExplorer explorer, MissionSquadPreparationController missionSquadPreparationController)
    {
        this.explorableMap = explorableMap;
        this.explorer = explorer;
        this.missionSquadPreparationController = missionSquadPreparationController;
        playerChip.Initialize(explorableMap);

        AddEventHandlers();
        SetupExploration(onSetupFinished: MapExplorationSetupFinishedEventHandler);
    }

    /// <summary>
    /// RemoveEventHandlers checks explorableMap first, so path-selection unsubscription does
    /// nothing if Start never ran.
    /// </summary>
    public void Stop()
    {
        ResetMapSetup();
        StopCurrentExploration();
        StopInitialExploration();
        RemoveEventHandlers();
    }

    private void ResetMapSetup()
    {
        mapExplorationSetup.Reset();
    }

    private void StopCurrentExploration()
    {
        if (currentExploration != null)
        {
            currentExploration.Stop();
            currentExploration = null;
        }
    }

    private void StopInitialExploration()
    {
        if (initialExploration != null)
        {
            initialExploration.Break();
            initialExploration = null;
        }

        mapExplorationVisualization.StopVisualization();
        // Removing a handler that is not attached has no effect in C#, so this is harmless when
        // the visualization already finished and removed it.
        mapExplorationVisualization.Visualized -= MapExplorationVisualization_InitialMapExplorationVisualized;
    }

    private void AddEventHandlers()
    {
        explorableMap.PathSelected += ExplorableMap_PathSelected;
    }

    private void RemoveEventHandlers()
    {
        if (explorableMap != null)
        {
            explorableMap.PathSelected -= ExplorableMap_PathSelected;
        }
    }

    private void SetupExploration(Action onSetupFinished = null)
    {
        var missionState = explorer.MissionState;
        mapExplorationSetup.SetupExploration(explorableMap, missionState, onSetupFinished);
    }

    /// <summary>
    /// The handlers are attached before Start(node), so events the flow raises while starting reach
    /// this manager.
    /// </summary>
    private void StartExploration(int node)
    {
        mapPositioning.SetPositioningMode(MissionMapPositioningMode.PlayerTracking);

        var chipMovement = new MissionMapChipMovement(playerChip, explorableMap.Map);
        currentExploration = new MissionMapExplorationFlow(explorer, mapExplorationVisualization, chipMovement);
        currentExploration.Finished += CurrentExploration_Finished;
        currentExploration.NodeExplorationStarted += CurrentExploration_NodeExplorationStarted;
        currentExploration.NodeExplorationFinished += CurrentExploration_NodeExplorationFinished;
        currentExploration.ExplorationAborted += CurrentExploration_ExplorationAborted;
        currentExploration.Start(node);
    }

    /// <summary>
    /// currentExploration is cleared before BattleStarted or the next setup, so both see
    /// IsExplorationInProgress as false.
    /// </summary>
    private void FinishExploration()
    {
        currentExploration = null;
        mapPositioning.SetPositioningMode(MissionMapPositioningMode.Manual);
    }

    /// <summary>
    /// Summaries other than these three show nothing.
    /// </summary>
    private void ShowExplorationInterruptionExplanation(NodeExplorationConsequenceSummary consequenceSummary)
    {
        switch (consequenceSummary)
        {
            case NodeExplorationConsequenceSummary.ClassBarrier:
                ShowBarierEncounteredHint();
                break;
            case NodeExplorationConsequenceSummary.OutOfEnergy:
                PopupManager.ShowEnergyRefillPopup();
                break;
            case NodeExplorationConsequenceSummary.NoAliveSoldiers:
                ShowReanimateSoldierPopup();
                break;
        }
    }

    private void ShowBarierEncounteredHint()
    {
    }

    private void ShowReanimateSoldierPopup()
    {
        // If army editing is available, the squad editing screen opens with the current fighting
        // squad; otherwise a localized hint is shown in white.
        if (missionSquadPreparationController.IsEditArmyAvailable)
        {
            var fightingSquad = GameContext.Game.Player.PvEProgress.FightingSquad;
            MenuScreensController.Battle.ShowPvERaidFightingSquadEditing(fightingSquad);
        }
        else
        {
            string hintMessage = Loc.GetTranslation("Mission", "AllFightersWoundedHint");
            Singleton<UIHintController>.Instance.ShowHint(hintMessage, Constants.Colors.WHITE);
        }
    }

    private void ExplorableMap_PathSelected(int node)
    {
        StartExploration(node);
    }

    private void CurrentExploration_NodeExplorationStarted(NodeExplorationStartedEventArgs e)
    {
        explorableMap.Explore(e.Node);
    }

    private void CurrentExploration_NodeExplorationFinished(NodeExplorationFinishedEventArgs e)
    {
        // A node is only marked explored when the flow reports it as explored.
        if (e.IsNodeExplored)
        {
            explorableMap.SetExplored(e.Node);
        }
    }

    private void CurrentExploration_Finished(ExplorationFinishedEventArgs e)
    {
        FinishExploration();

        if (e.HasBattleStarted)
        {
            OnBattleStarted();
        }
        else
        {
            // Without a battle the map is set up again for the next path choice, with no finish
            // callback, so the initial visualization does not repeat.
            SetupExploration();
        }
    }

    private void CurrentExploration_ExplorationAborted(ExplorationAbortedEventArgs args)
    {
        ShowExplorationInterruptionExplanation(args.Consequence.Summary);
    }

    private void OnBattleStarted()
    {
        var battleStarted = BattleStarted;
        if (battleStarted != null)
        {
            battleStarted();
        }
    }

    private void MapExplorationSetupFinishedEventHandler()
    {
        mapPositioning.SetDefaultState();
        // The handle is kept so Stop can break the delayed call before it fires.
        initialExploration = Dranera.Unity.FunctionalityAction.ExecuteDelayed(VisualizeInitialExploration, INITIAL_EXPLORATION_VISUALIZATION_DELAY);
    }

    private void VisualizeInitialExploration()
    {
        var explorationData = explorer.MissionState;
        // Both ends are the current node, so the visualization plays in place at the checkpoint.
        var path = new CheckpointExplorationPath(explorer.MissionState.CurrentNode, explorer.MissionState.CurrentNode);
        var chipMovement = new MissionMapChipMovement(playerChip, explorableMap.Map);

        // The delayed action has fired, so the handle is dropped and Stop does not break a
        // finished action.
        initialExploration = null;
        // The handler is attached before StartVisualization because an empty visualization raises
        // Visualized during its own Start.
        mapExplorationVisualization.Visualized += MapExplorationVisualization_InitialMapExplorationVisualized;
        mapExplorationVisualization.StartVisualization(explorationData.CurrentPointExplorationData, chipMovement, path);
    }

    private void MapExplorationVisualization_InitialMapExplorationVisualized()
    {
        // One-shot handler: it detaches itself on the first call.
        mapExplorationVisualization.Visualized -= MapExplorationVisualization_InitialMapExplorationVisualized;
        mapPositioning.SetPositioningMode(MissionMapPositioningMode.Manual);
    }
}
