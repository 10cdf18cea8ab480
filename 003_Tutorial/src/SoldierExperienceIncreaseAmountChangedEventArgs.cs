/*
 * Event data that wraps an experience change amount and the level within rank before and after the
 * change in a SoldierExperienceChangeData.
 */
using System;

public sealed class SoldierExperienceIncreaseAmountChangedEventArgs : EventArgs
{
    public SoldierExperienceIncreaseAmountChangedEventArgs(int experienceIncreaseAmountChangeValue, int levelInRankValue, int increasedLevelInRank)
    {
        ExperienceChangeData = new SoldierExperienceChangeData(experienceIncreaseAmountChangeValue, levelInRankValue, increasedLevelInRank);
    }

    public SoldierExperienceChangeData ExperienceChangeData { get; private set; }
}
