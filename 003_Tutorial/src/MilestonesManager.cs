/*
 * Tracks the player's arena score against the configured score milestones. Update syncs score and
 * arena configuration from the server without granting anything. SetNewScore, called after a win,
 * compares the nearest milestone before and after the new score and records the reward when it
 * moved up. Milestones builds a fresh sorted list on each read, with the first unfinished
 * milestone marked as current.
 */
using System.Linq;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration.Data;

public sealed class MilestonesManager : IScoreMilestonesProvider
{
    private readonly PvPConfiguration configuration;
    private readonly IApplicableRewardSource applicableRewardSource;
    private int rewardedScore;
    private string configurationId;

    public MilestonesManager(PvPConfiguration configuration, IApplicableRewardSource applicableRewardSource)
    {
        this.configuration = configuration;
        this.applicableRewardSource = applicableRewardSource;
        // Starts empty and is replaced only when a milestone is crossed; it is not cleared
        // afterwards.
        AchievedMilestoneReward = ApplicableReward.Empty;
    }

    public ApplicableReward AchievedMilestoneReward { get; private set; }

    public IList<ScoreMilestone> Milestones
    {
        get { return this.CreateMilestones(); }
    }

    public int NextMilestoneScore
    {
        get { return configuration.GetNextMilestoneScore(this.configurationId, rewardedScore); }
    }

    public void Update(int currentScore, string arenaConfigurationId)
    {
        this.rewardedScore = currentScore;
        this.configurationId = arenaConfigurationId;
    }

    public void SetNewScore(int currentScore)
    {
        // Must run before rewardedScore is overwritten, because it compares against the old score.
        this.UpdateAchievedReward(currentScore);
        this.rewardedScore = currentScore;
    }

    private IList<ScoreMilestone> CreateMilestones()
    {
        IEnumerable<PvPScoreRewardConfig> milestoneConfigs = configuration.GetMilestoneConfigs(this.configurationId);

        var milestones = new List<ScoreMilestone>();
        milestones.AddRange(milestoneConfigs.Select(
            milestoneConfig => new ScoreMilestone(milestoneConfig, this.rewardedScore, configurationId)));

        // Sorts ascending by MilestoneScore through ScoreMilestone.CompareTo, so the first
        // incomplete entry is the lowest one not yet reached. With milestones 100 and 200 and a
        // score of 150, 200 is marked current; if every milestone is complete, none is marked.
        milestones.Sort();

        this.SetupCurrentMilestone(milestones);

        return milestones;
    }

    private void SetupCurrentMilestone(IEnumerable<ScoreMilestone> milestones)
    {
        ScoreMilestone currentMilestone = milestones.FirstOrDefault(item => !item.IsCompleted);
        if (currentMilestone != null)
        {
            currentMilestone.IsCurrent = true;
        }
    }

    private void UpdateAchievedReward(int currentScore)
    {
        int previousNearRewardScore = this.configuration.GetNearestScoreMilestone(this.configurationId, this.rewardedScore);
        int currentNearRewardScore = this.configuration.GetNearestScoreMilestone(this.configurationId, currentScore);

        // A reward is recorded only when the nearest milestone for the new score is higher than
        // the one for the previous score, and it is the reward of that new milestone.
        if (previousNearRewardScore < currentNearRewardScore)
        {
            PlayerReward score = this.configuration.GetScoreMilestoneReward(this.configurationId, currentNearRewardScore);
            AchievedMilestoneReward = new ApplicableReward(score, applicableRewardSource);
        }
    }
}
