// Stand-in for Prime31 Etcetera (Android): local notifications that are kept in memory and never
// shown.
using System.Collections.Generic;

/// <summary>
/// Schedules local notifications: each gets an id that cancels it. Nothing is shown.
/// </summary>
public static class EtceteraAndroid
{
    private static readonly HashSet<int> ScheduledNotifications = new HashSet<int>();
    private static int lastNotificationId;

    /// <summary>
    /// Schedules a notification secondsFromNow seconds ahead and returns its id.
    /// </summary>
    public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string text, string tickerText, string smallIcon, string largeIcon, int requestCode)
    {
        lastNotificationId++;
        ScheduledNotifications.Add(lastNotificationId);
        return lastNotificationId;
    }

    public static void cancelNotification(int notificationId)
    {
        ScheduledNotifications.Remove(notificationId);
    }

    public static void cancelAllNotifications()
    {
        ScheduledNotifications.Clear();
    }
}
