/*
 * Wraps the inherited player level and energy lookups so that a missing configuration entry logs
 * an error under "CONFIGURATION" and yields a fallback value instead of throwing
 * InvalidOperationException. It also works out a player's progress inside the current level from
 * the inherited required-experience thresholds. The level lookup runs first, and its result drives
 * the threshold reads and the max-level check.
 */
using System;
using System.Linq;
using Dranera.Troopers.Common.Configuration;
using Dranera.Troopers.Common.Configuration.Data;


public sealed class PlayerConfiguration : PlayerConfigurationBase
{
    private const int PLAYER_ENERGY_INCREASE_AMOUNT = 1;
    private readonly ClientGameConfig cfg;

    public PlayerConfiguration(ClientGameConfig cfg)
        : base(cfg)
    {
        this.cfg = cfg;
    }

    /// <summary>
    /// A level missing for this experience falls back to 0, so the methods below then read the
    /// thresholds for level 0.
    /// </summary>
    public override int GetLevel(int experience)
    {
        try
        {
            return base.GetLevel(experience);
        }
        catch (InvalidOperationException)
        {
            Logger.LogError(string.Format("Player level is not configured for experience {0}", experience), "CONFIGURATION");
            return 0;
        }
    }

    public override int GetMaxEnergy(int level)
    {
        try
        {
            return base.GetMaxEnergy(level);
        }
        catch (InvalidOperationException)
        {
            Logger.LogError(string.Format("Max energy value is not configured for level {0}", level), "CONFIGURATION");
            return 0;
        }
    }

    /// <summary>
    /// Gives the width of the current level's experience band: if level 3 needs 100 and level 4
    /// needs 250, the result is 150.
    /// </summary>
    public int GetMaxExperienceInLevel(int experience)
    {
        var playersLevel = GetLevel(experience);
        // At the top level there is no next threshold to read, so 0 is returned before the lookup.
        if (IsMaxLevel(playersLevel))
        {
            return 0;
        }
        try
        {
            var experienceFromLevelStartExperience = GetRequiredExperience(playersLevel);
            var experienceFromLevelEndExperience = GetRequiredExperience(playersLevel + 1);
            return experienceFromLevelEndExperience - experienceFromLevelStartExperience;
        }
        catch (InvalidOperationException)
        {
            Logger.LogError(string.Format("No level config found for player level {0}", playersLevel), "CONFIGURATION");
            return 0;
        }
    }

    /// <summary>
    /// Gives the experience earned past the current level's threshold: 180 experience at level 3
    /// (threshold 100) gives 80.
    /// </summary>
    public int GetExperienceInLevel(int experience)
    {
        var playerLevel = GetLevel(experience);
        try
        {
            var currentLevelExperience = GetRequiredExperience(playerLevel);
            return experience - currentLevelExperience;
        }
        catch (InvalidOperationException)
        {
            Logger.LogError(string.Format("No level config found for player level {0}", playerLevel), "CONFIGURATION");
            return 0;
        }
    }

    public bool IsMaxLevel(int level)
    {
        try
        {
            // On an empty level list, Last throws InvalidOperationException, which the catch below
            // turns into true.
            var presentationLevelsConfig = cfg.PlayerLevelsConfig.OrderBy(levelCfg => levelCfg.Level);
            var lastLevel = presentationLevelsConfig.Last();
            return lastLevel.Level == level;
        }
        catch (InvalidOperationException)
        {
            Logger.LogError(string.Format("No level config found for player level {0}", level), "CONFIGURATION");
            // Treating unreadable configuration as max level makes GetMaxExperienceInLevel return
            // 0 rather than read further thresholds.
            return true;
        }
    }

    public int GetPlayerEnergyIncreaseAmount()
    {
        return PLAYER_ENERGY_INCREASE_AMOUNT;
    }
}
