/*
 * Push notification contract: sound name, device token and hardware id, local scheduling,
 * registering and unregistering for remote notifications, clearing all notifications, and per-key
 * receiver flags. DeviceTokenReceived carries a string.
 */
using System;

public interface IPushNotificationService {
	string DefaultSoundName { get; }
	string DevicePushToken { get; }
	string PushWooshHardwareId { get; }

	void ScheduleLocalNotification(ScheduledPushNotification notification);

	event Action<string> DeviceTokenReceived;

	void RegisterForRemoteNotifications();
	void UnregisterForRemoteNotifications();
	void CancelAndClearAllNotifications();

	void SetReceiverState(string key, bool value);
}
