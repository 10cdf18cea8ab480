using System;
using System.Collections.Generic;

/// <summary>
/// Rank reward flow: check CanTakeRankReward, then call CollectRankReward. RankChanged signals
/// updates.
/// </summary>
public interface IPlayerArenaRank : IArenaRank {
	event Action RankChanged;

	IList<ArenaRankRange> AllAbsoluteRankRanges { get; }
	IList<ArenaRankRange> AllRelativeRankRanges { get; }
	bool CanTakeRankReward { get; }
	int MinScoreForRankRewards { get; }
	string ArenaConfigurationId { get; }

	ApplicableReward CollectRankReward();
}

/// <summary>
/// Newcommer is zero, the default contribution value; NothingNew is its name in RecruitmentVisualization's version
/// (a new soldier, nothing new for one already in the army).
/// </summary>
public enum RecruitedSoldierContribution {
	Newcommer,
	UnlockSignatureSkill,
	UpgradeSignatureSkill,

	NothingNew = Newcommer
}
