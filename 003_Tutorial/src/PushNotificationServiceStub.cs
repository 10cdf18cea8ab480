/*
 * Implementation of the push notification service with no platform calls. Each operation only
 * writes a log line under the PUSH_NOTIFICATIONS tag, and the token and hardware id properties
 * return null.
 */
using Dranera.Troopers.Common;

using System;

public sealed class PushNotificationServiceStub : IPushNotificationService
{
    public PushNotificationServiceStub()
    {
    }

    public string DefaultSoundName
    {
        // Returns an empty string here, unlike the Android service, which returns null.
        get { return string.Empty; }
    }

    public string DevicePushToken
    {
        get { return null; }
    }

    public string PushWooshHardwareId
    {
        get { return null; }
    }

    public void ScheduleLocalNotification(ScheduledPushNotification notification)
    {
        // Reads the notification's message, so a null argument throws NullReferenceException.
        Logger.Log(
            string.Format("Called stub method ScheduleLocalNotification with notification '{0}'", notification.NotificationMessage),
            "PUSH_NOTIFICATIONS");
    }

    public event Action<string> DeviceTokenReceived;

    public void RegisterForRemoteNotifications()
    {
        Logger.Log("Called stub method RegisterForRemoteNotifications", "PUSH_NOTIFICATIONS");
    }

    public void UnregisterForRemoteNotifications()
    {
        Logger.Log("Called stub method UnRegisterForRemoteNotifications", "PUSH_NOTIFICATIONS");
    }

    public void CancelAndClearAllNotifications()
    {
        Logger.Log("Called stub method CancelAndClearAllNotifications", "PUSH_NOTIFICATIONS");
    }

    public void SetReceiverState(string key, bool value)
    {
        Logger.Log(string.Format("Called stub method SetReceiverState with key: {0} and value {1}", key, value), "PUSH_NOTIFICATIONS");
    }
}
