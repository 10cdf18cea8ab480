/*
 * Applies a PlayerReward and exposes when the source was last updated.
 */
using System;

using Dranera.Troopers.Common;

public interface IApplicableRewardSource
{
    DateTime LastUpdateTimeStamp { get; }

    void ApplyReward(PlayerReward reward);
}
