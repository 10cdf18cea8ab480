/*
 * Event data pairing a rewarded video with an ad reward name, both set once at construction.
 */
using System;
using Dranera.Troopers.Common;

public class ResponseEventArgs :  EventArgs 
{
    public ResponseEventArgs(IRewardedVideo rewardedVideo, AdRewardName rewardName)
    {
        RewardedVideo = rewardedVideo;
        RewardName = rewardName;
    }

    public AdRewardName RewardName { get; private set; }
    
    public IRewardedVideo RewardedVideo { get; private set; }
}
