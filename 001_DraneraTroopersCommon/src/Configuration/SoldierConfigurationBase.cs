/*
 * Answers soldier progression questions from a ClientGameConfig: level from experience, experience
 * for a level, rank limits, stat values and rank-up costs. The constructor indexes the stat and
 * level tables into dictionaries once. Public virtual queries go through protected getters that
 * throw InvalidOperationException when a key is missing. Rank multipliers, rank-up requirements
 * and the PvP reset price are read from the config on each call instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Configuration
{
    public abstract class SoldierConfigurationBase : ISoldierConfigurationBase
    {
        /// <summary>
        /// Keyed by a signature built from rarity, class and specialization plus the stat; lookups
        /// rely on SoldierSignature's own Equals and GetHashCode, since Tuple compares its items
        /// with them.
        /// </summary>
        private readonly IDictionary<Tuple<SoldierSignature, SoldierStat>, SoldierStatConfig> soldierStatConfigLookup;
        private readonly IDictionary<Tuple<Rarity, int>, SoldierLevelConfig> soldierLevelConfigLookup;
        /// <summary>
        /// Each list holds one rarity's levels sorted by ascending RequiredExperience.
        /// </summary>
        private readonly IDictionary<Rarity, List<SoldierLevelConfig>> soldierLevelsConfigLookupByRarity;
        /// <summary>
        /// Each list holds the levels of one rarity and rank, sorted by Level.
        /// </summary>
        private readonly IDictionary<Tuple<Rarity, SoldierRank>, List<SoldierLevelConfig>> soldierLevelsConfigLookupByRarityAndRank;
        /// <summary>
        /// Each list holds the distinct ranks found in the level table for one rarity, in ascending
        /// enum order.
        /// </summary>
        private readonly IDictionary<Rarity, List<SoldierRank>> soldierRarityToRanksMapping;

        private readonly ClientGameConfig clientGameConfig;

        protected SoldierConfigurationBase(ClientGameConfig clientGameConfig)
        {
            AssertUtils.NotNull(clientGameConfig, "clientGameConfig");

            this.clientGameConfig = clientGameConfig;

            // The lookups are built once here from the config's lists, so later changes to those
            // lists do not reach them; a duplicate key in the stat or level table makes
            // ToDictionary throw ArgumentException.
            soldierStatConfigLookup = CreateSoldierStatConfigLookup(clientGameConfig);
            soldierLevelConfigLookup = CreateSoldierLevelConfigLookup(clientGameConfig);
            soldierLevelsConfigLookupByRarity = CreateSoldierLevelsConfigLookup(clientGameConfig);
            soldierLevelsConfigLookupByRarityAndRank = CreateSoldierLevelsConfigLookupByRarityAndRank(clientGameConfig);
            soldierRarityToRanksMapping = CreateSoldierRarityToRanksMapping(clientGameConfig);
        }

        public int PvPCooldownResetPriceGold
        {
            get
            {
                return clientGameConfig.PvPConfig.SoldierCooldownResetPriceGold;
            }
        }

        /// <summary>
        /// The rank list is distinct and ascending, so Last gives the highest rank that appears in
        /// the level table for this rarity.
        /// </summary>
        public virtual SoldierRank GetMaxRank(Rarity soldierRarity)
        {
            return GetSoldierRanks(soldierRarity).Last();
        }

        /// <summary>
        /// Searches the rarity's levels, which are already ordered by RequiredExperience, with the
        /// soldier's experience as the key, and returns the Level of the entry found.
        /// </summary>
        public virtual int GetLevel(Rarity soldierRarity, int soldierExperience)
        {
            var soldierLevels = GetSoldierLevelsConfig(soldierRarity);
            return soldierLevels.SearchExactOrSmaller(item => item.RequiredExperience, soldierExperience).Level;
        }

        /// <summary>
        /// Throws InvalidOperationException when the rarity has no entry for that level.
        /// </summary>
        public virtual int GetRequiredExperience(Rarity soldierRarity, int level)
        {
            return GetSoldierLevelConfig(soldierRarity, level).RequiredExperience;
        }

        /// <summary>
        /// The rank's levels are ordered by Level, so Last gives the highest level reachable in
        /// that rank.
        /// </summary>
        public virtual int GetMaxLevelForRank(Rarity soldierRarity, SoldierRank soldierRank)
        {
            return GetSoldierLevelsConfig(soldierRarity, soldierRank).Last().Level;
        }

        /// <summary>
        /// Converts an absolute level into a level counted from the start of the rank. Example: if
        /// the previous rank ends at level 10, level 14 gives 4. Levels in the first rank are
        /// returned unchanged. A level below the previous rank's maximum fails the AssertUtils
        /// check.
        /// </summary>
        public virtual int GetLevelInRank(Rarity soldierRarity, SoldierRank soldierRank, int soldierLevel)
        {
            if (SoldierRankUtils.IsFirst(soldierRank))
            {
                return soldierLevel;
            }

            var prevSoldierRank = soldierRank.Previous();
            var maxLevelOnPreviousRank = GetMaxLevelForRank(soldierRarity, prevSoldierRank);
            AssertUtils.GreaterOrEqual(soldierLevel, "soldierLevel", maxLevelOnPreviousRank, "maxLevelOnPreviousRank");
            return soldierLevel - maxLevelOnPreviousRank;
        }

        /// <summary>
        /// Computes base + growth * level * rank multiplier. Example: base 100, growth 2.5, level 5
        /// and multiplier 1.2 give 115. Math.Round rounds midpoints to even by default, so 112.5
        /// becomes 112.
        /// </summary>
        public virtual int GetStatValue(SoldierStat soldierStat, SoldierSignature soldierSignature, SoldierRank soldierRank, int soldierLevel)
        {
            AssertUtils.NotNull(soldierSignature, "soldierSignature");

            var soldierStatConfig = GetSoldierStatConfig(soldierSignature, soldierStat);
            // First throws InvalidOperationException if no rank entry matches.
            var soldierRankConfig = clientGameConfig.SoldierRanksConfig.First(item => item.SoldierRank == soldierRank);
            return (int)Math.Round(soldierStatConfig.SoldierStatBaseValue + soldierStatConfig.SoldierStatGrowthSpeed * soldierLevel * soldierRankConfig.SoldierStatMultiplier);
        }

        /// <summary>
        /// Reads the requirement entry for this rarity and target rank directly from the config;
        /// First throws if none matches.
        /// </summary>
        public virtual IEnumerable<MedalRequirement> GetRankUpMedalRequirements(Rarity soldierRarity, SoldierRank requiredSoldierRank)
        {
            return clientGameConfig.SoldierRankRequirementsConfig.First(item => item.SoldierRarity == soldierRarity && item.SoldierRank == requiredSoldierRank).
                MedalRequirements;
        }

        /// <summary>
        /// Uses the same rarity and rank match as the medal requirements, but returns the cash
        /// price instead.
        /// </summary>
        public virtual int GetRankUpPriceCash(Rarity soldierRarity, SoldierRank requiredSoldierRank)
        {
            return clientGameConfig.SoldierRankRequirementsConfig.First(item => item.SoldierRarity == soldierRarity && item.SoldierRank == requiredSoldierRank).
                RequiredPriceCash;
        }

        /// <summary>
        /// TryGetValue leaves ret null on a miss, so both a missing key and a stored null end in a
        /// message-less InvalidOperationException; the other getters below follow the same pattern.
        /// </summary>
        protected SoldierStatConfig GetSoldierStatConfig(SoldierSignature soldierSignature, SoldierStat soldierStat)
        {
            var key = new Tuple<SoldierSignature, SoldierStat>(soldierSignature, soldierStat);
            SoldierStatConfig ret;
            soldierStatConfigLookup.TryGetValue(key, out ret);
            if (ret != null)
            {
                return ret;
            }

            throw new InvalidOperationException();
        }

        protected SoldierLevelConfig GetSoldierLevelConfig(Rarity soldierRarity, int soldierLevel)
        {
            var key = new Tuple<Rarity, int>(soldierRarity, soldierLevel);
            SoldierLevelConfig ret;
            soldierLevelConfigLookup.TryGetValue(key, out ret);
            if (ret != null)
            {
                return ret;
            }

            throw new InvalidOperationException();
        }

        protected IList<SoldierLevelConfig> GetSoldierLevelsConfig(Rarity soldierRarity)
        {
            List<SoldierLevelConfig> ret;
            soldierLevelsConfigLookupByRarity.TryGetValue(soldierRarity, out ret);
            if (ret != null)
            {
                return ret;
            }

            throw new InvalidOperationException();
        }

        protected IList<SoldierLevelConfig> GetSoldierLevelsConfig(Rarity soldierRarity, SoldierRank soldierRank)
        {
            var key = new Tuple<Rarity, SoldierRank>(soldierRarity, soldierRank);
            List<SoldierLevelConfig> ret;
            soldierLevelsConfigLookupByRarityAndRank.TryGetValue(key, out ret);
            if (ret != null)
            {
                return ret;
            }

            throw new InvalidOperationException();
        }
        
        protected IList<SoldierRank> GetSoldierRanks(Rarity soldierRarity)
        {
            List<SoldierRank> ret;
            soldierRarityToRanksMapping.TryGetValue(soldierRarity, out ret);
            if (ret != null)
            {
                return ret;
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Rebuilds each row's signature from its rarity, class and specialization so that it
        /// matches the keys callers build in GetStatValue.
        /// </summary>
        private static IDictionary<Tuple<SoldierSignature, SoldierStat>, SoldierStatConfig> CreateSoldierStatConfigLookup(ClientGameConfig clientGameConfig)
        {
            return clientGameConfig.SoldierStatsConfig.ToDictionary(item =>
            {
                var soldierSignature = new SoldierSignature(item.SoldierRarity, item.SoldierClass, item.SoldierSpecialization);
                return new Tuple<SoldierSignature, SoldierStat>(soldierSignature, item.SoldierStat);
            });
        }
        
        private static IDictionary<Tuple<Rarity, int>, SoldierLevelConfig> CreateSoldierLevelConfigLookup(ClientGameConfig clientGameConfig)
        {
            return clientGameConfig.SoldierLevelsConfig.ToDictionary(item => new Tuple<Rarity, int>(item.SoldierRarity, item.Level));
        }

        /// <summary>
        /// Groups levels by rarity and sorts each group by RequiredExperience, which is the order
        /// the search in GetLevel works over.
        /// </summary>
        private static IDictionary<Rarity, List<SoldierLevelConfig>> CreateSoldierLevelsConfigLookup(ClientGameConfig clientGameConfig)
        {
            return clientGameConfig.SoldierLevelsConfig.Select(item => new { item.SoldierRarity, item }).
                GroupBy(item => item.SoldierRarity).
                ToDictionary(item => item.Key, item => item.Select(group => group.item).OrderBy(config => config.RequiredExperience).ToList());
        }

        /// <summary>
        /// Groups levels by rarity and rank and sorts each group by Level, so GetMaxLevelForRank
        /// can use Last.
        /// </summary>
        private static IDictionary<Tuple<Rarity, SoldierRank>, List<SoldierLevelConfig>> CreateSoldierLevelsConfigLookupByRarityAndRank(ClientGameConfig clientGameConfig)
        {
            return clientGameConfig.SoldierLevelsConfig.Select(item => new { Key = new Tuple<Rarity, SoldierRank>(item.SoldierRarity, item.SoldierRank), Config = item }).
                GroupBy(item => item.Key).
                ToDictionary(item => item.Key, item => item.Select(group => group.Config).OrderBy(config => config.Level).ToList());
        }
        
        /// <summary>
        /// Derives the ranks available to a rarity from the ranks its levels use; a rank with no
        /// level rows for that rarity is absent from the list.
        /// </summary>
        private static IDictionary<Rarity, List<SoldierRank>> CreateSoldierRarityToRanksMapping(ClientGameConfig clientGameConfig)
        {
            return clientGameConfig.SoldierLevelsConfig.Select(item => new { item.SoldierRarity, item.SoldierRank }).
                GroupBy(item => item.SoldierRarity).
                ToDictionary(item => item.Key, item => item.Select(group => group.SoldierRank).Distinct().OrderBy(soldierRank => soldierRank).ToList());
        }
    }
}
