using System;

/// <summary>
/// A notification to show the player some time from now: a local one is scheduled on the device.
/// </summary>
public sealed class ScheduledPushNotification
{
    public ScheduledPushNotification(string notificationMessage, TimeSpan timeFromNow, bool isLocal)
    {
        AssertUtils.NotNull(notificationMessage, "notificationMessage");

        NotificationMessage = notificationMessage;
        TimeFromNow = timeFromNow;
        IsLocal = isLocal;
    }

    public string NotificationMessage { get; private set; }

    public TimeSpan TimeFromNow { get; private set; }

    public bool IsLocal { get; private set; }
}
