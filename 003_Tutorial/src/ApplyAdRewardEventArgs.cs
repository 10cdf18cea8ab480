/*
 * Event data naming which ad reward was applied, and the base for reward-specific arguments.
 */
using System;
using Dranera.Troopers.Common;

public class ApplyAdRewardEventArgs : EventArgs
{
    public ApplyAdRewardEventArgs(AdRewardName adRewardName)
    {
        AdRewardName = adRewardName;
    }

    public AdRewardName AdRewardName { get; private set; }
}
