/*
 * Describes one step of an experience-bar update as values relative to the level that the step's
 * starting total falls on: where the bar starts, where it should stop, and its full length. A step
 * ends at the edge of its level, so a target several levels away takes several breakpoints. The
 * last one is the step whose start and target lie on the same level.
 */
using UnityEngine;

public sealed class ExperienceUpdateProcessBreakpoint
{
    private readonly SoldierExperienceConfiguration cfg;
    private int targetExperience;
    private int currentInitialTotalExperience;

    public ExperienceUpdateProcessBreakpoint(int targetExperience, int currentInitialTotalExperience, SoldierExperienceConfiguration cfg)
    {
        this.targetExperience = targetExperience;
        this.currentInitialTotalExperience = currentInitialTotalExperience;
        this.cfg = cfg;
    }

    public int InitialExperienceAtLevel
    {
        get
        {
            var soldierLevel = cfg.GetLevel(currentInitialTotalExperience);
            // At the rank's max level every value is the level span minus one, so the bar stops
            // one point short of full.
            if (soldierLevel == cfg.MaxSoldierLevelInRank)
            {
                return cfg.GetExperienceBetweenNextLevel(soldierLevel) - 1;
            }

            return cfg.GetExperienceInLevel(currentInitialTotalExperience);
        }
    }

    public int TargetExperienceAtLevel
    {
        get
        {
            var currentSoldierLevel = cfg.GetLevel(currentInitialTotalExperience);
            var targetSoldierLevel = cfg.GetLevel(targetExperience);
            if (currentSoldierLevel == cfg.MaxSoldierLevelInRank)
            {
                return cfg.GetExperienceBetweenNextLevel(currentSoldierLevel) - 1;
            }

            // Target on a later level: fill the current level to its end; target on an earlier
            // level: empty the bar to 0.
            if (targetSoldierLevel > currentSoldierLevel)
            {
                return cfg.GetExperienceBetweenNextLevel(currentSoldierLevel);
            }

            if (targetSoldierLevel < currentSoldierLevel)
            {
                return 0;
            }

            return cfg.GetExperienceInLevel(targetExperience);
        }
    }

    public int MaxExperienceAtLevel
    {
        get
        {
            var currentSoldierLevel = cfg.GetLevel(currentInitialTotalExperience);
            if (currentSoldierLevel == cfg.MaxSoldierLevelInRank)
            {
                return cfg.GetExperienceBetweenNextLevel(currentSoldierLevel) - 1;
            }

            return cfg.GetExperienceBetweenNextLevel(currentSoldierLevel);
        }
    }

    public bool IsCurrentlyLastBreakpoint()
    {
        var currentSoldierLevel = cfg.GetLevel(currentInitialTotalExperience);
        var targetSoldierLevel = cfg.GetLevel(targetExperience);
        return currentSoldierLevel == targetSoldierLevel;
    }
}
