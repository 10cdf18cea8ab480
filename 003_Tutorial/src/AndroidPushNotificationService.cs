/*
 * Android implementation of the push notification service. Local notifications are scheduled
 * through EtceteraAndroid. Remote registration, tags, history and geo or beacon tracking go
 * through a static Java proxy object created in InitPushwoosh. The constructor loads the persisted
 * list of native local-notification ids from PlayerPrefs and then creates the proxy, so every
 * wrapper method relies on the constructor having run. Each scheduled notification is recorded
 * twice: in an in-memory map from notification to native id, used for single cancellation, and in
 * the persisted id list, which lets CancelAndClearAllNotifications also cancel ids scheduled in
 * earlier sessions.
 */
using UnityEngine;

using Dranera.Troopers.Common;
using Dranera.Unity;

using System;
using System.Linq;
using System.Collections.Generic;

public sealed class AndroidPushNotificationService : IPushNotificationService
{
    /// <summary>
    /// PlayerPrefs key under which the serialized list of native local-notification ids is stored.
    /// </summary>
    private const string CREATED_LOCAL_NOTIFICATIONS_KEY = "CreatedLocalNotifications";

    private const string ICON_NAME = "pw_notification";

    /// <summary>
    /// Only the initial capacity of the map; more entries simply grow it.
    /// </summary>
    private const int LOCAL_NOTIFICATION_DEFAULT_COUNT = 4;
   
    private GameObject receiverGameObject;

    /// <summary>
    /// Maps each scheduled notification to the id returned by the native scheduler, using the
    /// notification's own equality. Entries last only as long as this instance.
    /// </summary>
    private readonly Dictionary<ScheduledPushNotification, int> scheduledBoundNotifications =
        new Dictionary<ScheduledPushNotification, int>(LOCAL_NOTIFICATION_DEFAULT_COUNT);

    /// <summary>
    /// Native ids of every local notification scheduled and persisted. It is loaded in the
    /// constructor and written back after each change, so unlike the map it survives restarts.
    /// </summary>
    private List<int> localNotifications;

    private string deviceToken;

    public AndroidPushNotificationService(GameObject receiverGameObject)
    {
        AssertUtils.NotNull(receiverGameObject, "receiverGameObject");
        this.receiverGameObject = receiverGameObject;

        // Must run before any scheduling, because AddLocalNotificationsInPrefs and
        // RemoveSavedNotifications use this list without a null check.
        ReadSavedLocalNotifications();
        InitPushwoosh();
    }

    #region IPushNotificationService implementation.

    public event Action<string> DeviceTokenReceived;

    public string DevicePushToken
    {
        get { return getPushToken(); }
    }

    public string PushWooshHardwareId
    {
        get { return getPushwooshHWID(); }
    }

    public string DefaultSoundName
    {
        // Returns null here, while the stub service returns an empty string.
        get { return null; }
    }

    public void ScheduleLocalNotification(ScheduledPushNotification notification)
    {
        // Only local notifications are scheduled here; remote ones return silently.
        if (!notification.IsLocal)
        {
            return;
        }

        // The cast truncates fractional seconds, so a TimeFromNow of 90.7 s becomes a delay of 90.
        long fireDate = (long)notification.TimeFromNow.TotalSeconds;
        string from = notification.NotificationMessage;
        string lDav = string.Empty;
        string message = notification.NotificationMessage;
        string tickerText = string.Empty;

        // The message is passed as both the from and message arguments, with empty lDav and ticker
        // text. The returned native id is what later cancellation needs.
        int notificationId = EtceteraAndroid.scheduleNotification(
                                fireDate, 
                                from,
                                lDav,
                                message,
                                tickerText,
                                ICON_NAME, 
                                null,
                                -1);

        // Dictionary.Add throws ArgumentException if an equal notification is already bound; the
        // id is persisted only after this succeeds.
        scheduledBoundNotifications.Add(notification, notificationId);
        AddLocalNotificationsInPrefs(notificationId);
    }

    public void RegisterForRemoteNotifications()
    {
        registerForPushNotifications();
        // Logs the hardware id and the token read back from the proxy right after the registration
        // call.
        Logger.Log("PushWoosh initiated registration for remote notification PWHWID:" + getPushwooshHWID(), "PUSH_NOTIFICATIONS");
        Debug.Log(getPushToken());        
    }

    public void UnregisterForRemoteNotifications()
    {
        unregisterForPushNotifications();
    }

    public void CancelAndClearAllNotifications()
    {
        // Local notifications are cancelled before the notification center is cleared.
        CancelAllLocalNotifications();
        clearNotificationCenter();
    }

    public void CancelLocalNotification(ScheduledPushNotification notification)
    {
        int nativeNotificationId;
        // Throws if the notification was never scheduled through this instance or was already
        // cancelled, since either case leaves no map entry.
        if (!scheduledBoundNotifications.TryGetValue(notification, out nativeNotificationId))
        {
            throw new ArgumentException(string.Format("Specified notification is not bound with native one."));
        }

        // Removes only the map entry; the id stays in the persisted list until
        // RemoveSavedNotifications runs.
        scheduledBoundNotifications.Remove(notification);
        EtceteraAndroid.cancelNotification(nativeNotificationId);
    }

    public void SetReceiverState(string key, bool value)
    {
        Logger.Log(string.Format("Called stub method SetReceiverState with key: {0} and value {1}", key, value), "PUSH_NOTIFICATIONS");
        // The flag is sent as an integer tag: true becomes 1 and false becomes 0.
        setIntTag(key, value ? 1 : 0);
    }
    #endregion

    private void InitPushwoosh()
    {
        // The proxy is static, so a second instance reuses the first proxy and does not set its
        // own receiver's name as listener.
        if (pushwoosh != null)
        {
            return;
        }

        using (AndroidJavaClass AJC = new AndroidJavaClass("com.arellomobile.android.push.PushwooshProxy"))
        {
            // Gets the Java singleton through its static instance method. The class wrapper is
            // disposed by using, but the returned object is kept.
            pushwoosh = AJC.CallStatic<AndroidJavaObject>("instance");
        }

        // The receiver GameObject's name is given to the proxy as its listener name, then
        // multi-notification mode is set; both happen only on first initialization.
        pushwoosh.Call("setListenerName", receiverGameObject.name);
        setMultiNotificationMode();
    }

    /// <summary>
    /// Shared by all instances and null until the first InitPushwoosh; each wrapper below
    /// dereferences it.
    /// </summary>
    static AndroidJavaObject pushwoosh = null;

    public void setIntTag(string tagName, int tagValue)
    {
        pushwoosh.Call("setIntTag", tagName, tagValue);
    }

    public void registerForPushNotifications()
    {
        pushwoosh.Call("registerForPushNotifications");
    }

    public void unregisterForPushNotifications()
    {
        pushwoosh.Call("unregisterFromPushNotifications");
    }

    public void setStringTag(string tagName, string tagValue)
    {
        pushwoosh.Call("setStringTag", tagName, tagValue);
    }

    public void setListTag(string tagName, List<object> tagValues)
    {
        // Builds one Java TagValues object holding each element of tagValues in order, then sends
        // it as a single list tag.
        AndroidJavaObject TagValues = new AndroidJavaObject("com.arellomobile.android.push.TagValues");

        foreach (object o in tagValues)
        {
            TagValues.Call("addValue", o);
        }

        pushwoosh.Call("setListTag", tagName, TagValues);
    }
    
    public string[] getPushHistory()
    {
        AndroidJavaObject retEl = pushwoosh.Call<AndroidJavaObject>("getPushHistory");

        // A null Java array comes back as a zero raw pointer and is mapped to an empty array
        // instead of being converted.
        if (retEl.GetRawObject() == IntPtr.Zero)
            return new string[]{};

        // Converts the JNI string array to a managed one, then releases the Java reference.
        string[] retVal= AndroidJNIHelper.ConvertFromJNIArray<string[]>(retEl.GetRawObject());
        
        retEl.Dispose();
        return retVal;
    }

    public void clearPushHistory()
    {
        pushwoosh.Call("clearPushHistory");
    }

    public void sendLocation(double lat, double lon)
    {
        pushwoosh.Call("sendLocation", lat, lon);
    }

    public void startTrackingGeoPushes()
    {
        pushwoosh.Call("startTrackingGeoPushes");
    }

    public void stopTrackingGeoPushes()
    {
        pushwoosh.Call("stopTrackingGeoPushes");
    }

    public void startTrackingBeaconPushes()
    {
        pushwoosh.Call("startTrackingBeaconPushes");
    }

    public void stopTrackingBeaconPushes()
    {
        pushwoosh.Call("stopTrackingBeaconPushes");
    }

    public void setBeaconBackgroundMode(bool backgroundMode)
    {
        pushwoosh.Call("setBeaconBackgroundMode", backgroundMode);
    }

    public void clearLocalNotifications()
    {
        pushwoosh.Call("clearLocalNotifications");
    }

    public void clearNotificationCenter()
    {
        pushwoosh.Call("clearNotificationCenter");
    }

    public int scheduleLocalNotification(string message, int seconds)
    {
        return pushwoosh.Call<int>("scheduleLocalNotification", message, seconds);
    }

    public int scheduleLocalNotification(string message, int seconds, string userdata)
    {
        return pushwoosh.Call<int>("scheduleLocalNotification", message, seconds, userdata);
    }

    public void clearLocalNotification(int id)
    {
        pushwoosh.Call("clearLocalNotification", id);
    }

    public void setMultiNotificationMode()
    {
        pushwoosh.Call("setMultiNotificationMode");
    }

    public void setSimpleNotificationMode()
    {
        pushwoosh.Call("setSimpleNotificationMode");
    }

    public void setSoundNotificationType(int soundNotificationType)
    {
        pushwoosh.Call("setSoundNotificationType", soundNotificationType);
    }

    public void setVibrateNotificationType(int vibrateNotificationType)
    {
        pushwoosh.Call("setVibrateNotificationType", vibrateNotificationType);
    }

    public void setLightScreenOnNotification(bool lightsOn)
    {
        pushwoosh.Call("setLightScreenOnNotification", lightsOn);
    }

    public void setEnableLED(bool ledOn)
    {
        pushwoosh.Call("setEnableLED", ledOn);
    }

    public string getPushToken()
    {
        return pushwoosh.Call<string>("getPushToken");
    }

    public string getPushwooshHWID()
    {
        return pushwoosh.Call<string>("getPushwooshHWID");
    }

    private void CancelAllLocalNotifications()
    {
        // Clears through the proxy first, then cancels all through EtceteraAndroid, then cancels
        // each bound notification by its native id.
        clearLocalNotifications();

        EtceteraAndroid.cancelAllNotifications();
        // The keys are copied first because CancelLocalNotification removes from the map, and
        // removing while enumerating the live key collection would throw
        // InvalidOperationException.
        ScheduledPushNotification[] scheduledNotifications = scheduledBoundNotifications.Keys.ToArray();
        foreach (var scheduledNotification in scheduledNotifications)
        {
            CancelLocalNotification(scheduledNotification);
        }

        scheduledBoundNotifications.Clear();

        // Also cancels the persisted ids, which include notifications scheduled before the last
        // restart that are not in the map.
        RemoveSavedNotifications();
    }

    private void RemoveSavedNotifications()
    {
        // Cancels each persisted id, then empties the list and saves it, so the stored value
        // becomes a serialized empty list.
        foreach (int notificationId in localNotifications)
        {
            EtceteraAndroid.cancelNotification(notificationId);
        }

        localNotifications.Clear();
        SaveLocalNotifications();
    }

    private void AddLocalNotificationsInPrefs(int id)
    {
        // The id is saved at once, so it is already on disk before any later cancellation.
        localNotifications.Add(id);
        SaveLocalNotifications();
    }

    private void ReadSavedLocalNotifications()
    {
        // PlayerPrefs.GetString returns an empty string when the key is absent, which leads to the
        // else branch.
        string savedNotificationsStr = PlayerPrefs.GetString(CREATED_LOCAL_NOTIFICATIONS_KEY);

        if (!string.IsNullOrEmpty(savedNotificationsStr))
        {
            var serializer = new TroopersSerializer();
            localNotifications = serializer.Deserialize<List<int>>(savedNotificationsStr);
        }
        else
        {
            localNotifications = new List<int>();
        }
    }

    private void SaveLocalNotifications()
    {
        var serializer = new TroopersSerializer();
        string serializedNotifications = serializer.Serialize(localNotifications);
        // Rewrites the whole list under the key each time rather than appending to it.
        PlayerPrefs.SetString(CREATED_LOCAL_NOTIFICATIONS_KEY, serializedNotifications);
    }
}
