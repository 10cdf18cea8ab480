/// <summary>
/// Immutable record of an experience change amount together with the soldier's level within rank
/// and the increased level within rank, all set once by the constructor.
/// </summary>
public sealed class SoldierExperienceChangeData
{
    public SoldierExperienceChangeData(int experienceIncreaseAmountChangeValue, int levelInRankValue, int increasedLevelInRank)
    {
        ExperienceIncreaseAmountChangeValue = experienceIncreaseAmountChangeValue;
        SoldierLevelInRank = levelInRankValue;
        IncreasedSoldierLevelInRank = increasedLevelInRank;
    }

    public int ExperienceIncreaseAmountChangeValue { get; private set; }

    public int SoldierLevelInRank { get; private set; }

    public int IncreasedSoldierLevelInRank { get; private set; }
}
