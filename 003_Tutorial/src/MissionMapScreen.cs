/*
 * Sets up and tears down the mission map screen. Awake builds the map infrastructure and a
 * presenter, but only when the current game location is a MissionBattleLocation; Show and Hide use
 * both, so they depend on that case. Show activates the screen, lets the presenter fill the UI,
 * and then sets the infrastructure up for the location's mission. Hide resets the presenter and
 * then the infrastructure before deactivating the screen.
 */
using System;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class MissionMapScreen : MenuScreen
{
    [Tooltip("Object responsible for visualization of UI on mission map screen.")]
    [SerializeField]
    private MissionMapView missionMapView;

    [Tooltip("Object animating parallax effect for the map.")]
    [SerializeField]
    private GameObjectBoundedShifter mapParallax;

    [Separator("Map Infrastructure", true)]
    [Tooltip("Object responsible for initialization of the mission map itself.")]
    [SerializeField]
    private MissionMapInitializer mapInitializer;

    [Tooltip("Object responsible for positioning of the map on screen.")]
    [SerializeField]
    private MissionMapPositioning mapPositioning;

    [Tooltip("Object managing clouds on mission map.")]
    [SerializeField]
    private MissionMapClouds mapClouds;

    [Tooltip("Object tracking input on the map.")]
    [SerializeField]
    private MissionMapInteraction mapInteraction;

    [Tooltip("Object responsible for movement of a player chip.")]
    [SerializeField]
    private MissionMapChip playerChip;

    [Tooltip("Object responsible for visualization of exploration.")]
    [SerializeField]
    private MissionMapExplorationVisualization mapExplorationVisualization;

    private MissionMapInfrastructure mapInfrastructure;

    private MissionMapPresenter missionMapPresenter;

    public IMissionMapInfrastructure MapInfrastructure
    {
        get
        {
            return mapInfrastructure;
        }
    }

    private MissionBattleLocation Location
    {
        get
        {
            // The cast throws InvalidCastException when the current location is another type.
            // Awake checks IsMissionLocation before using it.
            return (MissionBattleLocation)GameContext.Game.CurrentLocation;
        }
    }

    private bool IsMissionLocation
    {
        get
        {
            return GameContext.Game.CurrentLocation is MissionBattleLocation;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if (IsMissionLocation)
        {
            mapParallax.SetEnabled(ScriptableSingleton<FeatureConfiguration>.Instance.IsCameraParallaxEnabled);
            mapInfrastructure = CreateMapInfrastructure();
            // mapPositioning also serves as the presenter's positioning state storage, so
            // suspending the mission saves through it.
            missionMapPresenter = new MissionMapPresenter(Location, missionMapView, Location.Mission, mapPositioning);
        }
    }

    public override void Show()
    {
        // The IsActive guards make a repeated Show or Hide do nothing, so the presenter's mission
        // handlers are not added a second time.
        if (!IsActive)
        {
            base.Show();
            missionMapPresenter.ShowView();
            mapInfrastructure.Setup(Location.Mission);
        }
    }

    public override void Hide()
    {
        if (IsActive)
        {
            missionMapPresenter.Reset();
            mapInfrastructure.Reset();
            base.Hide();
        }
    }

    public override void Back()
    {
        // Back on this screen offers to quit the application rather than leave the mission;
        // suspension goes through the view's back button.
        PersistentGenericSingleton<CommonPopupManager>.Instance.ShowApllicationQuitPopup();
    }

    private MissionMapInfrastructure CreateMapInfrastructure()
    {
        var mapExplorationSetup = new MissionMapExplorationSetup(playerChip);
        // The same playerChip is shared by the exploration setup and manager. mapPositioning is
        // shared by the manager, the infrastructure and the presenter.
        var mapExplorationManager = new MissionMapExplorationManager(mapPositioning, playerChip, mapExplorationSetup, mapExplorationVisualization);
        var mapEnvironmentController = new MissionMapEnvironmentController(mapClouds);

        return new MissionMapInfrastructure(mapInitializer, mapPositioning, mapExplorationManager, mapEnvironmentController, mapInteraction);
    }
}
