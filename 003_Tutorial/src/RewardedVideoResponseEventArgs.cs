using System;

/// <summary>
/// A rewarded video provider's answer about a video: which provider answered.
/// </summary>
public class RewardedVideoResponseEventArgs : EventArgs
{
    public RewardedVideoResponseEventArgs(IRewardedVideoProvider provider)
    {
        AssertUtils.NotNull(provider, "provider");

        Provider = provider;
    }

    public IRewardedVideoProvider Provider { get; private set; }
}
