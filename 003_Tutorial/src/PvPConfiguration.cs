/*
 * Answers per-arena PvP questions by finding an arena's configuration with the base class's
 * GetArenaConfig and reading its score multipliers, milestone rewards and rank reward ranges. Some
 * queries build on others: GetNextMilestoneScore works over GetMilestoneConfigs, and
 * GetAbsoluteRankMinimumPosition over GetAllAbsoluteRankRanges. GetArenaIndex instead searches the
 * arena list held in the stored game config.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration;
using Dranera.Troopers.Common.Configuration.Data;

public sealed class PvPConfiguration : PvPConfigurationBase
{
    private readonly ClientGameConfig clientGameConfig;


    public PvPConfiguration(ClientGameConfig clientGameConfig)
        : base(clientGameConfig)
    {
        this.clientGameConfig = clientGameConfig;
    }


    public double GetScoreMultiplier(int winStreak, string arenaConfigurationId)
    {
        var arenaConfig = GetArenaConfig(arenaConfigurationId);
        // Picks the tier with the largest WinStreakMin not above winStreak: with minimums 0, 3 and
        // 5, a streak of 4 selects the tier with minimum 3.
        var configForWinStreak = arenaConfig.ScoreMultipliersConfigs
                                            .OrderBy(item => item.WinStreakMin)
                                            .Where(item => item.WinStreakMin <= winStreak)
                                            .LastOrDefault();

        if (configForWinStreak == null)
        {
            Logger.LogError(string.Format("No Multiplier config for arena config id {0}  and win Streak {1}.", arenaConfigurationId, winStreak), "CONFIGURATION");
            // A streak below every minimum, or an arena with no tiers, falls back to a neutral
            // multiplier of 1.0 after logging.
            return 1.0;
        }

        return configForWinStreak.ScoreMultiplier;
    }


    public IEnumerable<PvPScoreRewardConfig> GetMilestoneConfigs(string arenaConfigurationId)
    {
        var cofig = GetArenaConfig(arenaConfigurationId);

        return cofig.ScoreRewardsConfig;
    }

    public int GetArenaIndex(string arenaConfigurationId)
    {
        // FindIndex yields -1 when no arena has this id.
        return clientGameConfig.PvPConfig.PvPArenasConfig.FindIndex(config => config.Id == arenaConfigurationId);
    }

    public int GetNextMilestoneScore(string arenaConfigurationId, int currentScore)
    {
        var arenaMilestoneConfigs = GetMilestoneConfigs(arenaConfigurationId);
        // Only milestones strictly above the score count: with 100, 200 and 300, a score of 200
        // gives 300.
        var nextMilestoneConfigs = arenaMilestoneConfigs.Where(item => item.ScoreMilestone > currentScore);

        if (nextMilestoneConfigs.Any())
        {
            return nextMilestoneConfigs.Min(item => item.ScoreMilestone);
        }

        // Once the score reaches or passes every milestone, the highest milestone is returned. An
        // arena with no milestones gives 0.
        return arenaMilestoneConfigs.Any() ? arenaMilestoneConfigs.Max(item => item.ScoreMilestone) : 0;
    }

    public IEnumerable<PvPAbsoluteRankRewardConfig> GetAllAbsoluteRankRanges(string arenaConfigurationId)
    {
        var cofig = GetArenaConfig(arenaConfigurationId);

        return cofig.AbsoluteRankRewardsConfig;
    }

    public IEnumerable<PvPRelativeRankRewardConfig> GetAllRelativeRankRanges(string arenaConfigurationId)
    {
        var cofig = GetArenaConfig(arenaConfigurationId);

        return cofig.RelativeRankRewardsConfig;
    }

    public int GetAbsoluteRankMinimumPosition(string arenaConfigurationId)
    {
        var ranges = GetAllAbsoluteRankRanges(arenaConfigurationId);

        // The largest Position over all ranges. Max over int values throws
        // InvalidOperationException if the arena has no ranges.
        return ranges.Max(item => item.Position);
    }
}
