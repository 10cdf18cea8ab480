/*
 * Pairs one milestone configuration with the player's score, so the milestone list can show
 * completion and sort by target score.
 */
using System;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration.Data;

public class ScoreMilestone : IComparable<ScoreMilestone>
{
    private readonly PvPScoreRewardConfig config;

    public ScoreMilestone(PvPScoreRewardConfig milestoneConfig, int playerScore, string arenaConfigurationId)
    {
        this.config = milestoneConfig;
        PlayerScore = playerScore;
        ArenaConfigurationId = arenaConfigurationId;
    }

    public bool IsCompleted
    {
        // Inclusive: a milestone of 200 is completed at score 200.
        get { return this.MilestoneScore <= this.PlayerScore; }
    }

    public bool IsCurrent { get; set; }

    public int PlayerScore { get; private set; }
    public string ArenaConfigurationId { get; private set; }

    public int MilestoneScore
    {
        get { return this.config.ScoreMilestone; }
    }

    public PlayerReward Reward
    {
        get { return this.config.Reward; }
    }

    /// <summary>
    /// Orders ascending by target score, and MilestonesManager relies on this order to mark the
    /// current milestone.
    /// </summary>
    public int CompareTo(ScoreMilestone other)
    {
        return this.MilestoneScore.CompareTo(other.MilestoneScore);
    }
}
