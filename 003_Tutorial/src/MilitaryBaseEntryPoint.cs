/*
 * Sets up the military base scene from the current location's settings. On Start it moves the
 * camera instantly to the anchor those settings name and shows the default screen. It then runs
 * the settings' initial action if there is one, and shows the location's notifications. While
 * alive it also hides the current menu screen when the game announces a location change.
 */
using UnityEngine;

public sealed class MilitaryBaseEntryPoint : MonoBehaviour
{
    private MilitaryBaseLocation MlitaryBaseLocation
    {
        get
        {
            // The cast throws InvalidCastException if the current location is not a
            // MilitaryBaseLocation.
            return (MilitaryBaseLocation)GameContext.Game.CurrentLocation;
        }
    }

    private IMilitaryBaseCameraNavigation CameraNavigation
    {
        get
        {
            return Singleton<MilitaryBaseCameraManager>.Instance;
        }
    }

    private void Awake()
    {
        GameContext.Game.LocationWillChanged += Game_LocationWillChanged;
    }

    private void Start()
    {
        SetupCameraManager();
        ApplyInitialAction();
        SetupNotificationsController();
    }

    private void ApplyInitialAction()
    {
        MlitaryBaseLocation.Settings.InitialAction?.Invoke();
    }

    private void OnDestroy()
    {
        GameContext.Game.LocationWillChanged -= Game_LocationWillChanged;
    }

    private void Game_LocationWillChanged()
    {
        MenuScreensController.HideCurrentScreen();
    }

    private void SetupCameraManager()
    {
        var initialAnchor = GetInitialAnchor();
        var options = new CameraNavigationOptionsSet(
            CameraNavigationParameterlessOption.InstantNavigation,
            CameraNavigationParameterlessOption.ShowDefaultScreen);
        CameraNavigation.Forward(initialAnchor, options);
    }

    private MilitaryBaseCameraAnchorId GetInitialAnchor()
    {
        return MlitaryBaseLocation.Settings.MilitaryBaseCameraAnchorId;
    }

    private void SetupNotificationsController()
    {
        var notifications = LocationNotificationsFactory.CreateMilitaryBaseLocationNotifications();
        // A new controller is created and used once; no reference to it is kept.
        var controller = new LocationNotificationsController(notifications.ToArray());
        controller.ShowNotifications();
    }
}
