using UnityEngine;

/// <summary>
/// Registers the device for push notifications when the game starts, and gives the game the push
/// service's hardware id that sign-in sends. On an Android device it uses the native push service;
/// elsewhere (the editor included) a service that registers nothing.
/// </summary>
public sealed class PushNotificationsRegistrator : PersistentGenericSingleton<PushNotificationsRegistrator>
{
    private const string PUSH_TAG = "PUSH_NOTIFICATIONS";

    private IPushNotificationService pushNotificationService;
    private Game game;

    public void Initialize(Game game)
    {
        AssertUtils.NotNull(game, "game");

        this.game = game;
        if (pushNotificationService == null)
        {
            pushNotificationService = CreatePushNotificationService();
            pushNotificationService.DeviceTokenReceived += PushNotificationService_DeviceTokenReceived;
        }

        pushNotificationService.RegisterForRemoteNotifications();
        game.SetPushwooshId(pushNotificationService.PushWooshHardwareId);
    }

    public void UnregisterForRemoteNotifications()
    {
        if (pushNotificationService != null)
        {
            pushNotificationService.UnregisterForRemoteNotifications();
        }
    }

    private IPushNotificationService CreatePushNotificationService()
    {
        if (Application.platform == RuntimePlatform.Android && !Application.isEditor)
        {
            return new AndroidPushNotificationService(gameObject);
        }

        return new PushNotificationServiceStub();
    }

    private void PushNotificationService_DeviceTokenReceived(string deviceToken)
    {
        Logger.Log("Push notifications device token received.", PUSH_TAG);
        if (game != null)
        {
            game.SetPushwooshId(pushNotificationService.PushWooshHardwareId);
        }
    }
}
