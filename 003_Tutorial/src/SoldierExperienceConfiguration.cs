/*
 * Base class answering level and experience questions for one soldier rarity by delegating to the
 * game's soldier configuration. Subclasses supply the soldier's rank and current total experience,
 * which decide the rank's max level and the reported experience.
 */
using Dranera.Troopers.Common;

public abstract class SoldierExperienceConfiguration
{
    private readonly SoldierConfiguration soldierConfiguration;
    private readonly Rarity soldierRarity;

    protected SoldierExperienceConfiguration(Rarity soldierRarity)
    {
        this.soldierRarity = soldierRarity;
        // Each instance creates its own config provider and keeps only its soldier configuration.
        var config = new GameConfigProvider();
        soldierConfiguration = config.SoldierConfiguration;
    }

    public int SoldierExperience
    {
        get { return GetSoldierExperience(); }
    }

    public int MaxSoldierLevelInRank
    {
        get { return soldierConfiguration.GetMaxLevelForRank(soldierRarity, GetSoldierRank()); }
    }

    public int MaxSoldierExperienceForRank
    {
        // Total experience required to reach the current rank's max level; the update process uses
        // it as the upper clamp.
        get { return soldierConfiguration.GetRequiredExperience(soldierRarity, MaxSoldierLevelInRank); }
    }

    public int GetLevel(int experience)
    {
        return soldierConfiguration.GetLevel(soldierRarity, experience);
    }

    public int GetExperienceForLevel(int level)
    {
        return soldierConfiguration.GetRequiredExperience(soldierRarity, level);
    }

    public int GetExperienceInLevel(int totalExperience)
    {
        return soldierConfiguration.GetExperienceInCurrentLevel(soldierRarity, totalExperience);
    }

    public int GetExperienceBetweenNextLevel(int level)
    {
        return soldierConfiguration.GetExperienceBetweenNextLevel(soldierRarity, level);
    }

    protected abstract SoldierRank GetSoldierRank();

    protected abstract int GetSoldierExperience();
}
