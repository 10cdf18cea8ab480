/*
 * A rewarded video source with a settable Priority, request and show calls, user data, and events
 * for availability, unavailability and completion.
 */
using System;

public interface IRewardedVideoProvider {
	event Action<RewardedVideoResponseEventArgs> RewardedVideoAvailableResponse;
	event Action<RewardedVideoResponseEventArgs> RewardedVideoNotAvailableResponse;
	event Action<RewardedVideoCompleteResponseEventArgs> RewardedVideoComplete;

	int Priority { get; set; }

	void Request();
	void ShowRequsetedVideo();

	void SetUserData(PlayerData userData);
}
