using System;
using Ads;

/// <summary>
/// Rewarded videos of the ad network: asks it for a video, shows the video it has, and tells
/// whether the player watched it to its end. The network rewards the player by the player's id.
/// </summary>
public sealed class RewardedVideoAdsProvider : IRewardedVideoProvider
{
    public event Action<RewardedVideoResponseEventArgs> RewardedVideoAvailableResponse;

    public event Action<RewardedVideoResponseEventArgs> RewardedVideoNotAvailableResponse;

    public event Action<RewardedVideoCompleteResponseEventArgs> RewardedVideoComplete;

    public int Priority { get; set; }

    public void Request()
    {
        RewardedVideoAds.RequestVideo(RewardedVideoAds_Response);
    }

    public void ShowRequsetedVideo()
    {
        RewardedVideoAds.ShowVideo(RewardedVideoAds_VideoFinished);
    }

    public void SetUserData(PlayerData userData)
    {
        AssertUtils.NotNull(userData, "userData");

        RewardedVideoAds.SetUserId(userData.Id);
    }

    private void RewardedVideoAds_Response(bool isVideoAvailable)
    {
        var handler = isVideoAvailable ? RewardedVideoAvailableResponse : RewardedVideoNotAvailableResponse;
        if (handler != null)
        {
            handler(new RewardedVideoResponseEventArgs(this));
        }
    }

    private void RewardedVideoAds_VideoFinished(bool isFinished)
    {
        var handler = RewardedVideoComplete;
        if (handler != null)
        {
            handler(new RewardedVideoCompleteResponseEventArgs(this, isFinished));
        }
    }
}
