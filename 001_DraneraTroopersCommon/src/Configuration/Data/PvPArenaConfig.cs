/*
 * Defines one PvP arena. It holds the entry price, the minimum level, squad size and allowed
 * soldier rarity range, base and rank glory points, and a minimum score for rank rewards. It also
 * holds the leaderboard size, available locations, score multipliers, and reward tables by score,
 * relative rank and absolute rank.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class PvPArenaConfig
    {
        /// <summary>
        /// All five lists start empty and have private setters, so they are filled rather than
        /// replaced.
        /// </summary>
        public PvPArenaConfig()
        {
            AvailableLocations = new List<MissionLocationName>();
            ScoreMultipliersConfigs = new List<PvPScoreMultiplierConfig>();
            ScoreRewardsConfig = new List<PvPScoreRewardConfig>();
            RelativeRankRewardsConfig = new List<PvPRelativeRankRewardConfig>();
            AbsoluteRankRewardsConfig = new List<PvPAbsoluteRankRewardConfig>();
        }

        public string Id { get; set; }

        public Price EnterPrice { get; set; }

        public int MinLevelRequired { get; set; }

        public int SquadSize { get; set; }

        public Rarity MinSoldierRarity { get; set; }

        public Rarity MaxSoldierRarity { get; set; }

        public int BaseRewardGloryPoints { get; set; }

        public int RankRewardGloryPoints { get; set; }

        public int MinScoreForRankRewards { get; set; }

        public int LeaderboardSize { get; set; }

        public IList<MissionLocationName> AvailableLocations { get; private set; }

        public IList<PvPScoreMultiplierConfig> ScoreMultipliersConfigs { get; private set; }

        public IList<PvPScoreRewardConfig> ScoreRewardsConfig { get; private set; }

        public IList<PvPRelativeRankRewardConfig> RelativeRankRewardsConfig { get; private set; }

        public IList<PvPAbsoluteRankRewardConfig> AbsoluteRankRewardsConfig { get; private set; }
    }
}
