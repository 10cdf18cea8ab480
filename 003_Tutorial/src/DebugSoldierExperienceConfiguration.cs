/*
 * Experience configuration whose rank and experience are fixed at construction, so level lookups
 * behave as for a soldier frozen at the given rarity, rank and total experience.
 */
using Dranera.Troopers.Common;

public sealed class DebugSoldierExperienceConfiguration : SoldierExperienceConfiguration
{
    private readonly SoldierRank soldierRank;
    private readonly int soldierExperience;

    public DebugSoldierExperienceConfiguration(Rarity soldierRarity, SoldierRank soldierRank, int soldierExperience)
        : base(soldierRarity)
    {
        this.soldierRank = soldierRank;
        this.soldierExperience = soldierExperience;
    }

    protected override SoldierRank GetSoldierRank()
    {
        return soldierRank;
    }

    protected override int GetSoldierExperience()
    {
        return soldierExperience;
    }
}
