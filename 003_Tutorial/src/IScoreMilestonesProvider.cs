/*
 * Score milestones, the next milestone score, and the reward for an achieved milestone.
 */
using System.Collections.Generic;

public interface IScoreMilestonesProvider {
	ApplicableReward AchievedMilestoneReward { get; }
	IList<ScoreMilestone> Milestones { get; }

	int NextMilestoneScore { get; }
}
