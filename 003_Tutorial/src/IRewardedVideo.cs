/*
 * Contract for a rewarded video ad source: callers request, show requested or preloaded videos,
 * and get availability and completion results through three events carrying response arguments.
 */
using System;

using Dranera.Troopers.Common;

public interface IRewardedVideo 
{
    event Action<ResponseEventArgs> RewardedVideoAvailableResponse;

    event Action<ResponseEventArgs> RewardedVideoNotAvailableResponse;

    event Action<ResponseEventArgs> RewardedVideoComplete;

    AdsProviderType ProviderType { get; }

    bool IsPreLoadedVideoAvailable { get; }
    
    int Priority { get; set; }

    void Request();

    void ShowRequsetedVideo();

    void ShowPreLoadedVideo();
    
    void SetUserData(PlayerProfileData userData);
}
