/*
 * Drives a stepwise experience-bar update for one soldier. AddExperience moves a target total,
 * clamped between the soldier's stored experience and the rank's maximum. CheckoutProcess commits
 * one step: it saves the step just shown as PreviousBreakpoint and moves the step's starting total
 * toward the target's level. IsProcessUpdated turns true on a nonzero AddExperience and, after
 * each checkout, stays true only if the committed step crossed levels. CurrentBreakpoint and
 * NextBreakpoint describe the present and following step, and LastBreakpoint jumps straight to the
 * final one.
 */
using UnityEngine;

public sealed class SoldierExperienceUpdateProcess
{
    private readonly SoldierExperienceConfiguration cfg;
    private int targetExperience;
    /// <summary>
    /// Starting total of the step in progress; clamped the same way as the target whenever it is
    /// set.
    /// </summary>
    private int currentInitialTotalExperience;

    public SoldierExperienceUpdateProcess(SoldierExperienceConfiguration cfg)
    {
        this.cfg = cfg;
        Initialize(cfg.SoldierExperience);
    }

    public ExperienceUpdateProcessBreakpoint PreviousBreakpoint { get; private set; }

    public ExperienceUpdateProcessBreakpoint CurrentBreakpoint
    {
        get
        {
            return new ExperienceUpdateProcessBreakpoint(targetExperience, currentInitialTotalExperience, cfg);
        }
    }

    /// <summary>
    /// Previews the step a checkout would produce, without changing state.
    /// </summary>
    public ExperienceUpdateProcessBreakpoint NextBreakpoint
    {
        get
        {
            var nextGoalExperience = GetCurrentInitialExperience(currentInitialTotalExperience, targetExperience);
            var clampedExperience = GetClampedExperience(nextGoalExperience);
            return new ExperienceUpdateProcessBreakpoint(targetExperience, clampedExperience, cfg);
        }
    }

    public ExperienceUpdateProcessBreakpoint LastBreakpoint
    {
        get
        {
            if (IsProcessUpdated)
            {
                var currentInitialExprience = GetCurrentInitialExperience(currentInitialTotalExperience, targetExperience);
                var currentClampedExprience = GetClampedExperience(currentInitialExprience);
                // Advances the start one checkout-sized move at a time until start and target
                // share a level.
                while (true)
                {
                    var breakpoint = new ExperienceUpdateProcessBreakpoint(targetExperience, currentClampedExprience, cfg);
                    if (breakpoint.IsCurrentlyLastBreakpoint())
                    {
                        return breakpoint;
                    }

                    currentInitialExprience = GetCurrentInitialExperience(currentInitialExprience, targetExperience);
                    currentClampedExprience = GetClampedExperience(currentInitialExprience);
                }
            }

            return CurrentBreakpoint;
        }
    }

    public bool IsProcessUpdated { get; private set; }

    /// <summary>
    /// Compares against the soldier's stored experience, not the current step's start, so it
    /// reports on the whole process.
    /// </summary>
    public bool IsProcessIncreaseLevel
    {
        get
        {
            var targetLevel = cfg.GetLevel(targetExperience);
            var initialLevel = cfg.GetLevel(cfg.SoldierExperience);
            return initialLevel < targetLevel;
        }
    }

    public bool IsProcessIncreaseExperience
    {
        get { return targetExperience > cfg.SoldierExperience; }
    }

    public bool IsProcessReachMaxLevelInRank()
    {
        var targetLevel = cfg.GetLevel(targetExperience);
        return targetLevel == cfg.MaxSoldierLevelInRank;
    }

    public void AddExperience(int value)
    {
        if (value != 0)
        {
            // Zero is ignored and leaves IsProcessUpdated untouched. E.g., with stored experience
            // 100 and a rank maximum of 400, adding 500 sets the target to 400, and a later -1000
            // brings it back to 100.
            targetExperience = GetClampedExperience(targetExperience + value);
            IsProcessUpdated = true;
        }
    }

    public void CheckoutProcess()
    {
        PreviousBreakpoint = CurrentBreakpoint;
        SetCurrentInitialTotalExperience(currentInitialTotalExperience, targetExperience);
        // Stays updated only while the step just committed still spanned more than one level.
        IsProcessUpdated = !PreviousBreakpoint.IsCurrentlyLastBreakpoint();
    }

    private void Initialize(int soldierExperience)
    {
        targetExperience = soldierExperience;
        SetCurrentInitialTotalExperience(soldierExperience, soldierExperience);
        PreviousBreakpoint = CurrentBreakpoint;
    }

    private void SetCurrentInitialTotalExperience(int initialExperience, int targetExperience)
    {
        var currentInitialExperience = GetCurrentInitialExperience(initialExperience, targetExperience);
        currentInitialTotalExperience = GetClampedExperience(currentInitialExperience);
    }

    /// <summary>
    /// The lower bound follows the configuration's live experience, so with a dynamic configuration
    /// it moves when the soldier's progress changes.
    /// </summary>
    private int GetClampedExperience(int totalExperience)
    {
        return Mathf.Clamp(totalExperience, cfg.SoldierExperience, cfg.MaxSoldierExperienceForRank);
    }

    /// <summary>
    /// Rising: jump to the experience required for the target's level, e.g. if 80 lies on a lower
    /// level than 260 and 260's level requires 250, the result is 250. Falling: the last point of
    /// the target's level. Same level: the target itself.
    /// </summary>
    private int GetCurrentInitialExperience(int initialExperience, int targetExperience)
    {
        var initialLevel = cfg.GetLevel(initialExperience);
        var targetLevel = cfg.GetLevel(targetExperience);

        // increasing experience
        if (initialLevel < targetLevel)
        {
            return cfg.GetExperienceForLevel(targetLevel);
        }

        // reducing experience
        if (initialLevel > targetLevel)
        {
            return cfg.GetExperienceForLevel(targetLevel + 1) - 1;
        }

        // target experience is the same as initial
        return targetExperience;
    }
}
