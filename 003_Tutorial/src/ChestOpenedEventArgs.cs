/*
 * Event payload that carries the ApplicableReward produced by opening a chest, fixed at
 * construction.
 */
using System;
using Dranera.Troopers.Common;

public sealed class ChestOpenedEventArgs : EventArgs
{
    public ChestOpenedEventArgs(ApplicableReward reward)
    {
        this.Reward = reward;
    }

    public ApplicableReward Reward { get; private set; }
}
