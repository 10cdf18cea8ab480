/*
 * Event data carrying the experience amount a soldier gained from training.
 */
using System;

public sealed class SoldierTrainedEventArgs : EventArgs
{
    public SoldierTrainedEventArgs(int experienceIncreaseAmount)
    {
        ExperienceIncreaseAmount = experienceIncreaseAmount;
    }

    public int ExperienceIncreaseAmount { get; private set; }
}
