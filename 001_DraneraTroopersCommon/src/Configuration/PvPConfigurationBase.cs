/*
 * Answers per-arena PvP rule and reward questions by finding an arena entry by Id in the injected
 * ClientGameConfig and reading or combining its fields. Every arena-scoped method goes through
 * GetArenaConfig, so an unknown id throws rather than falling back to a default. Most public
 * methods first reject an empty id with AssertUtils.NotEmpty, but GetRankingReward and
 * GetLeaderboardSize skip that check. Reward methods mix arena values with global PvP factors and
 * pick tiers by sorting the configured lists and scanning them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Configuration
{
    public class PvPConfigurationBase : IPvPConfigurationBase
    {
        private readonly ClientGameConfig clientGameConfig;

        public PvPConfigurationBase(ClientGameConfig clientGameConfig)
        {
            AssertUtils.NotNull(clientGameConfig, "clientGameConfig");
            this.clientGameConfig = clientGameConfig;
        }

        public TimeSpan SoldierCooldownDuration
        {
            get { return this.clientGameConfig.PvPConfig.SoldierCooldownDuration; }
        }

        public int GetMinScoreForRankRewards(string arenaConfigurationId)
        {
            AssertUtils.NotEmpty(arenaConfigurationId, "arenaConfigurationId");
            return this.GetArenaConfig(arenaConfigurationId).MinScoreForRankRewards;
        }

        public Price GetArenaEnterPrice(string arenaConfigurationId)
        {
            AssertUtils.NotEmpty(arenaConfigurationId, "arenaConfigurationId");
            return this.GetArenaConfig(arenaConfigurationId).EnterPrice;
        }

        public IEnumerable<MissionLocationName> GetAvailableLocations(string arenaConfigurationId)
        {
            AssertUtils.NotEmpty(arenaConfigurationId, "arenaConfigurationId");
            return this.GetArenaConfig(arenaConfigurationId).AvailableLocations;
        }

        public int GetMinLevelRequired(string arenaConfigurationId)
        {
            AssertUtils.NotEmpty(arenaConfigurationId, "arenaConfigurationId");
            return this.GetArenaConfig(arenaConfigurationId).MinLevelRequired;
        }

        public int GetFightingSquadCapacity(string arenaConfigurationId)
        {
            AssertUtils.NotEmpty(arenaConfigurationId, "arenaConfigurationId");
            return this.GetArenaConfig(arenaConfigurationId).SquadSize;
        }

        public IEnumerable<Rarity> GetAllowedSoldiersRarities(string arenaConfigurationId)
        {
            AssertUtils.NotEmpty(arenaConfigurationId, "arenaConfigurationId");
            var config = this.GetArenaConfig(arenaConfigurationId);
            Rarity minRarity = config.MinSoldierRarity;
            Rarity maxRarity = config.MaxSoldierRarity;
            // Keeps every rarity from RarityUtils.GetAll that lies between the arena's minimum and
            // maximum, both ends included. If the minimum is above the maximum, the result is an
            // empty list.
            return RarityUtils.GetAll().Where(rarity => rarity >= minRarity && rarity <= maxRarity).ToList();
        }

        public int CalculateScoresReward(string arenaConfigurationId, int winStreak, int aliveSoldiersRating, int opponentSquadRating)
        {
            AssertUtils.NotEmpty(arenaConfigurationId, "arenaConfigurationId");
            // Sorts the tiers ascending by WinStreakMin and takes the last one the streak reaches,
            // which is the highest tier earned. For example, tiers at 0 and 3 with a streak of 4
            // pick the tier at 3. Last throws if no tier has WinStreakMin at or below winStreak.
            double actualMultiplier = this.GetArenaConfig(arenaConfigurationId).ScoreMultipliersConfigs.OrderBy(item => item.WinStreakMin).Last(item => item.WinStreakMin <= winStreak).ScoreMultiplier;
            double coeff = this.clientGameConfig.PvPConfig.ArenaScoresRewardFactor;
            // Example: alive rating 40 and opponent rating 60, with multiplier 1.5 and factor 2,
            // give round(100 * 1.5 * 2) = 300. Math.Round here rounds midpoints to the even
            // neighbour.
            return (int)Math.Round((aliveSoldiersRating + opponentSquadRating) * actualMultiplier * coeff);
        }

        public int CalculateGloryPointsReward(string arenaConfigurationId, IEnumerable<SoldierRank> opponentSoldiersRanks)
        {
            AssertUtils.NotEmpty(arenaConfigurationId, "arenaConfigurationId");
            AssertUtils.NotNull(opponentSoldiersRanks, "opponentSoldiersRanks");
            var arenaConfig = this.GetArenaConfig(arenaConfigurationId);
            // Each rank's enum value is shifted up by one so the lowest rank still earns points.
            // Ranks with values 0 and 2 sum to 1 + 3 = 4, giving base + 4 × RankRewardGloryPoints.
            // An empty sequence yields just the base.
            return arenaConfig.BaseRewardGloryPoints + arenaConfig.RankRewardGloryPoints * opponentSoldiersRanks.Select(rank => (int)rank + 1).Sum();
        }

        public int GetNearestScoreMilestone(string arenaConfigurationId, int currentScore)
        {
            AssertUtils.NotEmpty(arenaConfigurationId, "arenaConfigurationId");
            // Returns the highest milestone not above currentScore. It returns -1 when the score
            // is below every milestone or when none are configured.
            return this.GetArenaConfig(arenaConfigurationId).ScoreRewardsConfig.OrderBy(item => item.ScoreMilestone).LastOrDefault(item => item.ScoreMilestone <= currentScore)?.ScoreMilestone ?? -1;
        }

        public PlayerReward GetScoreMilestoneReward(string arenaConfigurationId, int milestoneValue)
        {
            AssertUtils.NotEmpty(arenaConfigurationId, "arenaConfigurationId");
            // milestoneValue must equal a configured milestone exactly, such as a value from
            // GetNearestScoreMilestone; otherwise First throws.
            return this.GetArenaConfig(arenaConfigurationId).ScoreRewardsConfig.First(item => item.ScoreMilestone == milestoneValue).Reward;
        }

        public PlayerReward GetRankingReward(string arenaConfigurationId, int currentRank, int totalParticipants)
        {
            var arenaConfig = this.GetArenaConfig(arenaConfigurationId);
            // Absolute tiers are checked first: the smallest Position at or above currentRank
            // wins. So rank 3 with positions 1, 5 and 10 gets the reward at position 5.
            var absoluteRankRewardItem = arenaConfig.AbsoluteRankRewardsConfig.OrderBy(conf => conf.Position).FirstOrDefault(rewardConfig => currentRank <= rewardConfig.Position);
            if (absoluteRankRewardItem != null)
            {
                return absoluteRankRewardItem.Reward;
            }
            // Ranks past every absolute position fall to percentile tiers. Rank 150 of 1000 gives
            // 15, which picks the smallest Percent of at least 15; First throws if no Percent is
            // that high.
            var relativePosition = (double)currentRank / totalParticipants * 100;
            return arenaConfig.RelativeRankRewardsConfig.OrderBy(rewardConfig => rewardConfig.Percent).First(rewardConfig => relativePosition <= rewardConfig.Percent).Reward;
        }

        public int GetLeaderboardSize(string arenaConfigurationId)
        {
            return this.GetArenaConfig(arenaConfigurationId).LeaderboardSize;
        }

        protected PvPArenaConfig GetArenaConfig(string arenaConfigurationId)
        {
            // Matches Id by exact string equality; First throws InvalidOperationException when no
            // arena has that Id.
            return this.clientGameConfig.PvPConfig.PvPArenasConfig.First(config => config.Id == arenaConfigurationId);
        }
    }
}
