/*
 * Experience configuration that reads rank and experience from a soldier's progress object on
 * every call, so lookups such as the rank's max level follow later progress changes.
 */
using Dranera.Troopers.Common;

public sealed class DynamicSoldierExperienceConfiguration : SoldierExperienceConfiguration
{
    private readonly PersonSoldierProgress soldierProgress;

    public DynamicSoldierExperienceConfiguration(PersonSoldierProgress soldierProgress, Rarity soldierRarity)
        : base(soldierRarity)
    {
        this.soldierProgress = soldierProgress;
    }

    protected override SoldierRank GetSoldierRank()
    {
        return soldierProgress.Rank;
    }

    protected override int GetSoldierExperience()
    {
        return soldierProgress.Experience;
    }
}
