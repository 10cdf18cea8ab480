using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The rewarded video providers, asked in order of priority (highest first): the first that has a
/// video shows it. VideoNotAvailable is raised when none has one.
/// </summary>
public sealed class RewardedVideoCollection
{
    private const string ADS_TAG = "ADS";

    private readonly List<IRewardedVideoProvider> providers;

    private int requestedIndex = -1;

    public RewardedVideoCollection(IEnumerable<IRewardedVideoProvider> providers)
    {
        AssertUtils.NotNull(providers, "providers");

        this.providers = providers.OrderByDescending(provider => provider.Priority).ToList();
        foreach (var provider in this.providers)
        {
            var current = provider;
            provider.RewardedVideoAvailableResponse += e => Provider_AvailableResponse(current, e);
            provider.RewardedVideoNotAvailableResponse += e => Provider_NotAvailableResponse(current);
            provider.RewardedVideoComplete += Provider_RewardedVideoComplete;
        }
    }

    /// <summary>
    /// Raised when a provider starts playing its video.
    /// </summary>
    public event Action<RewardedVideoResponseEventArgs> VideoStarted;

    public event Action VideoNotAvailable;

    /// <summary>
    /// Raised when a shown video ends, watched to its end or not.
    /// </summary>
    public event Action<RewardedVideoCompleteResponseEventArgs> VideoComplete;

    private bool IsRequesting
    {
        get { return requestedIndex >= 0; }
    }

    public void SetUserData(PlayerData userData)
    {
        foreach (var provider in providers)
        {
            provider.SetUserData(userData);
        }
    }

    /// <summary>
    /// Requests a video from the providers in turn and shows the first one available. A call made
    /// while a request is going on is ignored.
    /// </summary>
    public void ShowRequstedVideo()
    {
        if (IsRequesting)
        {
            Logger.LogWarning("A rewarded video is already being requested.", ADS_TAG);
            return;
        }

        RequestFrom(0);
    }

    private void RequestFrom(int index)
    {
        if (index >= providers.Count)
        {
            requestedIndex = -1;
            Logger.Log("No rewarded video is available.", ADS_TAG);
            OnVideoNotAvailable();
            return;
        }

        requestedIndex = index;
        providers[index].Request();
    }

    private bool IsRequested(IRewardedVideoProvider provider)
    {
        return IsRequesting && providers[requestedIndex] == provider;
    }

    private void Provider_AvailableResponse(IRewardedVideoProvider provider, RewardedVideoResponseEventArgs e)
    {
        if (!IsRequested(provider))
        {
            return;
        }

        requestedIndex = -1;
        provider.ShowRequsetedVideo();
        OnVideoStarted(e);
    }

    private void Provider_NotAvailableResponse(IRewardedVideoProvider provider)
    {
        if (IsRequested(provider))
        {
            RequestFrom(requestedIndex + 1);
        }
    }

    private void Provider_RewardedVideoComplete(RewardedVideoCompleteResponseEventArgs e)
    {
        var handler = VideoComplete;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnVideoStarted(RewardedVideoResponseEventArgs e)
    {
        var handler = VideoStarted;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnVideoNotAvailable()
    {
        var handler = VideoNotAvailable;
        if (handler != null)
        {
            handler();
        }
    }
}
