/*
 * Keeps the player's total experience and derives level and in-level progress from it through the
 * player configuration. Update takes experience from server data and Addexperience adds to it.
 * Both go through SetExperience, which raises ExperienceChanged on any change and then LevelUp
 * when the level rises.
 */
using System;

public sealed class PlayerStats : IPlayerStats
{
    public event Action ExperienceChanged;

    public event Action LevelUp;

    private readonly GameConfigProvider gameConfigProvider;

    public PlayerStats()
    {
        this.gameConfigProvider = new GameConfigProvider();
    }

    public int TotalExperience { get; private set; }

    /// <summary>
    /// Worked out from TotalExperience on every read; nothing is cached.
    /// </summary>
    public int ExperienceInLevel
    {
        get
        {
            return this.PlayerConfiguration.GetExperienceInLevel(this.TotalExperience);
        }
    }

    public int MaxExperienceInLevel
    {
        get
        {
            return this.PlayerConfiguration.GetMaxExperienceInLevel(this.TotalExperience);
        }
    }

    public int Level
    {
        get
        {
            return this.PlayerConfiguration.GetLevel(this.TotalExperience);
        }
    }

    public bool IsMaxLevel
    {
        get
        {
            return this.PlayerConfiguration.IsMaxLevel(this.Level);
        }
    }

    public void Update(PlayerData playerData)
    {
        this.SetExperience(playerData.Experience);
    }

    public void Addexperience(int additionalExperience)
    {
        this.SetExperience(this.TotalExperience + additionalExperience);
    }

    private PlayerConfiguration PlayerConfiguration
    {
        get { return this.gameConfigProvider.PlayerConfiguration; }
    }

    private void SetExperience(int experience)
    {
        int level = this.PlayerConfiguration.GetLevel(experience);

        // Compared with the level from the old total, read before TotalExperience is overwritten.
        // A jump of several levels raises LevelUp once, and a drop raises none.
        bool isLevelUp = level > this.Level;
        bool isExperienceChanged = !(experience == this.TotalExperience);

        this.TotalExperience = experience;

        // ExperienceChanged handlers run before LevelUp handlers.
        if (isExperienceChanged)
        {
            this.OnExperienceChanged();
        }

        if (isLevelUp)
        {
            this.OnLevelUp();
        }
    }

    private void OnExperienceChanged()
    {
        Action handler = this.ExperienceChanged;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnLevelUp()
    {
        Action handler = this.LevelUp;
        if (handler != null)
        {
            handler();
        }
    }
}
