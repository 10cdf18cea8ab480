/*
 * Answers equipment questions from a shared ClientGameConfig: salvage and upgrade item counts,
 * cash prices and max levels per rarity, item class and set membership, stat impacts of items and
 * sets, and which sets a collection of equipped items forms. The constructor stores the config and
 * builds a dictionary of item impacts once, so item impact queries are key lookups while the other
 * queries scan config lists with LINQ. Two set-forming strategies exist: one keeps each rarity
 * apart, the other lets higher-rarity items fill lower-rarity sets. Missing impact entries yield
 * Empty, while lookups of a single entry by name, rarity or level throw when none matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Configuration
{
    public abstract class EquipmentConfigurationBase : IEquipmentConfigurationBase
    {
        /// <summary>
        /// Item impacts keyed by (item name, level, rarity); Tuple compares by component values, so
        /// an equal key built later finds the stored entry.
        /// </summary>
        private readonly IDictionary<Tuple<EquipmentItemName, int, Rarity>, EquipmentItemImpactConfig> equipmentItemImpactConfigLookup;

        private readonly ClientGameConfig clientGameConfig;

        protected EquipmentConfigurationBase(ClientGameConfig clientGameConfig)
        {
            AssertUtils.NotNull(clientGameConfig, "clientGameConfig");

            this.clientGameConfig = clientGameConfig;
            // ToDictionary throws if two impact entries share the same name, level and rarity, so
            // a config with duplicates fails here at construction.
            equipmentItemImpactConfigLookup = CreateEquipmentItemImpactConfigLookup(clientGameConfig);
        }

        /// <summary>
        /// Reads the count stored at index equipmentItemLevel of EquipmentItemUpgradesConfig; a
        /// negative level fails the argument check and a level at or past Count throws
        /// InvalidOperationException.
        /// </summary>
        public virtual int GetSalvageItemsCount(int equipmentItemLevel)
        {
            AssertUtils.IsValidArg(equipmentItemLevel >= 0, "equipmentItemLevel");

            if (equipmentItemLevel < clientGameConfig.EquipmentItemUpgradesConfig.Count)
            {
                return clientGameConfig.EquipmentItemUpgradesConfig[equipmentItemLevel];
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Items needed to go from nextLevel - 1 to nextLevel, as the difference of two adjacent
        /// salvage counts; e.g. with counts [0, 2, 5, 9], nextLevel 2 gives 5 - 2 = 3, and
        /// nextLevel 4 gives 0 because it is not below Count. nextLevel must be positive so
        /// nextLevel - 1 stays a valid index.
        /// </summary>
        public virtual int GetUpgradeItemsCount(int nextLevel)
        {
            AssertUtils.IsValidArg(nextLevel > 0, "nextLevel");

            if (nextLevel >= clientGameConfig.EquipmentItemUpgradesConfig.Count)
            {
                return 0;
            }

            return GetSalvageItemsCount(nextLevel) - GetSalvageItemsCount(nextLevel - 1);
        }

        public virtual EquipmentItemClass GetItemClass(EquipmentItemName itemName)
        {
            return GetEquipmentItemConfig(itemName).ItemClass;
        }

        public virtual int GetItemRemovePriceCash(Rarity itemRarity)
        {
            return GetEquipmentItemRarityConfig(itemRarity).RemovePriceCash;
        }

        /// <summary>
        /// First throws InvalidOperationException when the rarity has no entry for this level.
        /// </summary>
        public virtual int GetItemUpgradePriceCash(Rarity itemRarity, int level)
        {
            return 
                GetEquipmentItemRarityConfig(itemRarity)
                .LevelsConfig
                .First(equipItem => equipItem.Level == level).UpgradePriceCash;
        }

        /// <summary>
        /// Highest Level among the rarity's level entries; throws if the rarity has no level
        /// entries.
        /// </summary>
        public virtual int GetItemMaxLevel(Rarity itemRarity)
        {
            return
                GetEquipmentItemRarityConfig(itemRarity)
                .LevelsConfig
                .OrderByDescending(item => item.Level)
                .First()
                .Level;
        }

        public virtual EquipmentSetName GetEquipmentSetName(EquipmentItemName itemName)
        {
            return GetEquipmentItemConfig(itemName).SetName;
        }

        /// <summary>
        /// Forms sets only from items of one rarity: items are grouped by set name and exact
        /// rarity, and each group is cut into consecutive chunks of RequiredItemsCount taken from
        /// the highest level down; leftovers below that count form no set.
        /// </summary>
        public IEnumerable<EquipmentSetData> GetEquipmentSetsSameRarity(IEnumerable<EquipmentItemIdentity> equippedItems)
        {
            AssertUtils.NotNull(equippedItems, "equippedItems");

            var equipmentSets = new List<EquipmentSetData>();

            // Sorting by rarity first makes GroupBy, which keeps first-appearance order, emit
            // higher-rarity groups first, so sets come back highest rarity first.
            var equippedItemGroups =
                equippedItems
                .OrderByDescending(item => item.ItemRarity)
                .GroupBy(item => new { SetName = GetEquipmentSetName(item.ItemName), SetRarity = item.ItemRarity });

            foreach (var equippedItemGroup in equippedItemGroups)
            {
                var equipmentSetName = equippedItemGroup.Key.SetName;
                var equipmentSetRarity = equippedItemGroup.Key.SetRarity;
                // First throws if the set name, or the rarity on the next line, has no config
                // entry.
                var equipmentSetConfig = clientGameConfig.EquipmentSetsConfig.First(item => item.SetName == equipmentSetName);
                var equipmentSetRarityConfig = equipmentSetConfig.RaritiesConfig.First(item => item.SetRarity == equipmentSetRarity);

                var remainingItems = equipmentSetConfig.RequiredItemsCount;
                var remainingEquippedItems = new List<EquipmentItemIdentity>(equippedItemGroup.OrderByDescending(item => item.ItemLevel));

                // Example with RequiredItemsCount 3 and levels 7, 5, 4, 2, 1: the chunk 7, 5, 4
                // forms a set whose minimum level is 4, then only two items remain and the loop
                // stops.
                while (remainingEquippedItems.Count >= remainingItems)
                {
                    var minItemLevelInSet = remainingEquippedItems.Take(remainingItems).Min(item => item.ItemLevel);              // Min item level in a set determines its level.
                    // Picks the level entry with the largest RequiredItemsLevel not above the
                    // minimum; Last throws if even the lowest requirement exceeds it.
                    var equipmentSetLevel = 
                        equipmentSetRarityConfig.LevelsConfig.OrderBy(item => item.RequiredItemsLevel)
                        .Last(item => item.RequiredItemsLevel <= minItemLevelInSet)
                        .Level;

                    equipmentSets.Add(
                        new EquipmentSetData
                            {
                                Name = equipmentSetName,
                                Rarity = equipmentSetRarity,
                                Level = equipmentSetLevel
                            });

                    // Drops the chunk just used so each item counts toward at most one set.
                    remainingEquippedItems.RemoveRange(0, remainingItems);
                }
            }

            return equipmentSets;
        }

        /// <summary>Returns set names that are formed by equipped items.</summary>
        public IEnumerable<EquipmentSetData> GetEquipmentSets(IEnumerable<EquipmentItemIdentity> equippedItems)
        {
            AssertUtils.NotNull(equippedItems, "equippedItems");

            var equipmentSets = new List<EquipmentSetData>();

            var equippedItemGroups =
                equippedItems
                .GroupBy(item => GetEquipmentSetName(item.ItemName));

            foreach (var equippedItemGroup in equippedItemGroups)
            {
                // Each set name is resolved separately by the private overload, so items never
                // combine across set names.
                equipmentSets.AddRange(GetEquipmentSets(equippedItemGroup));
            }

            return equipmentSets;
        }

        public IEnumerable<EquipmentItemName> GetEquipmentSetItems(EquipmentSetName equipmentSetName)
        {
            // ToList makes the result a snapshot in config order; an unknown set name gives an
            // empty list.
            return (from equipmentItem in clientGameConfig.EquipmentItemsConfig
                    where equipmentItem.SetName == equipmentSetName
                    select equipmentItem.ItemName)
                   .ToList();
        }

        /// <summary>
        /// A missing (name, level, rarity) entry gives SoldierStatsImpact.Empty instead of null.
        /// </summary>
        public SoldierStatsImpact GetSoldierStatsImpact(EquipmentItemName itemName, int itemLevel, Rarity itemRarity)
        {
            return
                GetEquipmentItemImpactConfig(itemName, itemLevel, itemRarity)?.SoldierStatsImpact ?? SoldierStatsImpact.Empty;
        }

        /// <summary>
        /// Linear search of set impact entries by name, level and rarity; the first match wins and
        /// no match gives Empty.
        /// </summary>
        public SoldierStatsImpact GetSoldierStatsImpact(EquipmentSetName setName, int setLevel, Rarity setRarity)
        {
            return
                clientGameConfig.EquipmentSetImpactsConfig
                    .FirstOrDefault(
                        item =>
                        item.SetName == setName &&
                        item.SetLevel == setLevel &&
                        item.SetRarity == setRarity)?.SoldierStatsImpact ??
                SoldierStatsImpact.Empty;
        }

        /// <summary>
        /// Same lookup as the soldier item overload, returning the attack part or
        /// AttackStatsImpact.Empty.
        /// </summary>
        public AttackStatsImpact GetAttackStatsImpact(EquipmentItemName itemName, int itemLevel, Rarity itemRarity)
        {
            return
                GetEquipmentItemImpactConfig(itemName, itemLevel, itemRarity)?.AttackStatsImpact ?? AttackStatsImpact.Empty;
        }

        public AttackStatsImpact GetAttackStatsImpact(EquipmentSetName setName, int setLevel, Rarity setRarity)
        {
            return
                clientGameConfig.EquipmentSetImpactsConfig
                    .FirstOrDefault(
                        item =>
                        item.SetName == setName &&
                        item.SetLevel == setLevel &&
                        item.SetRarity == setRarity)?.AttackStatsImpact ??
                AttackStatsImpact.Empty;
        }

        /// <summary>
        /// Returns null when no entry has this exact key; the public impact getters turn that null
        /// into Empty.
        /// </summary>
        protected EquipmentItemImpactConfig GetEquipmentItemImpactConfig(EquipmentItemName itemName, int itemLevel, Rarity itemRarity)
        {
            var lookupKey = new Tuple<EquipmentItemName, int, Rarity>(itemName, itemLevel, itemRarity);
            EquipmentItemImpactConfig equipmentItemImpactConfig;
            equipmentItemImpactConfigLookup.TryGetValue(lookupKey, out equipmentItemImpactConfig);

            return equipmentItemImpactConfig;
        }

        private static IDictionary<Tuple<EquipmentItemName, int, Rarity>, EquipmentItemImpactConfig> CreateEquipmentItemImpactConfigLookup(ClientGameConfig clientGameConfig)
        {
            return
                clientGameConfig.EquipmentItemImpactsConfig
                .ToDictionary(
                    item => new Tuple<EquipmentItemName, int, Rarity>(item.ItemName, item.ItemLevel, item.ItemRarity),
                    item => item);
        }

        private EquipmentItemConfig GetEquipmentItemConfig(EquipmentItemName itemName)
        {
            return clientGameConfig.EquipmentItemsConfig.First(equipItem => equipItem.ItemName == itemName);
        }

        private EquipmentItemRarityConfig GetEquipmentItemRarityConfig(Rarity itemRarity)
        {
            return clientGameConfig.EquipmentItemRaritiesConfig.First(equipItem => equipItem.ItemRarity == itemRarity);
        }

        /// <summary>
        /// Mixed-rarity strategy: set rarities are tried from highest to lowest, and an item counts
        /// for any set rarity not above its own, so leftover high-rarity items can still complete
        /// lower-rarity sets.
        /// </summary>
        private IEnumerable<EquipmentSetData> GetEquipmentSets(IGrouping<EquipmentSetName, EquipmentItemIdentity> equippedItemsGroup)
        {
            var equipmentSets = new List<EquipmentSetData>();

            var remainingEquippedItems = equippedItemsGroup.ToList();

            // First throws if the set name has no config entry.
            var equipmentSetConfig = clientGameConfig.EquipmentSetsConfig.First(item => item.SetName == equippedItemsGroup.Key);
            var requiredItemsCount = equipmentSetConfig.RequiredItemsCount;

            foreach (var equipmentSetRarityConfig in equipmentSetConfig.RaritiesConfig.OrderByDescending(item => item.SetRarity))
            {
                var equipmentSetRarity = equipmentSetRarityConfig.SetRarity;

                while (remainingEquippedItems.Count(item => item.ItemRarity >= equipmentSetRarity) >= requiredItemsCount)
                {
                    // The set level comes from the weakest of the N highest-level eligible items,
                    // giving the best level reachable with the current pool.
                    var minItemLevelInSet = remainingEquippedItems.Where(item => item.ItemRarity >= equipmentSetRarity).OrderByDescending(item => item.ItemLevel).Take(requiredItemsCount).Min(item => item.ItemLevel);   // Min item level in a set determines its level.
                    var equipmentSetLevel = 
                        equipmentSetRarityConfig.LevelsConfig.OrderBy(item => item.RequiredItemsLevel)
                        .Last(item => item.RequiredItemsLevel <= minItemLevelInSet)
                        .Level;

                    equipmentSets.Add(
                        new EquipmentSetData
                            {
                                Name = equipmentSetConfig.SetName,
                                Rarity = equipmentSetRarity,
                                Level = equipmentSetLevel
                            });

                    // Threshold of the chosen level, used to pick which items to consume; Single
                    // throws unless exactly one entry has this level.
                    var requiredItemsLevel = 
                        equipmentSetRarityConfig.LevelsConfig
                        .Single(item => item.Level == equipmentSetLevel).RequiredItemsLevel;

                    // Consumes the lowest-level eligible items that still meet the threshold,
                    // keeping higher-level items for later sets. Example with N 2, thresholds 1,
                    // 3, 5 for levels 1, 2, 3 and eligible levels 5, 4, 3: the minimum of 5 and 4
                    // is 4, giving level 2 with threshold 3, so items 3 and 4 are removed and 5
                    // remains.
                    var itemsToRemove = 
                        remainingEquippedItems
                        .Where(item => item.ItemRarity >= equipmentSetRarity && item.ItemLevel >= requiredItemsLevel)
                        .OrderBy(item => item.ItemLevel)
                        .Take(requiredItemsCount)
                        .ToList();

                    // Removes remaining items that equal any chosen item, shrinking the pool so
                    // the while condition eventually fails.
                    remainingEquippedItems.RemoveAll(item => itemsToRemove.Contains(item));
                }
            }

            return equipmentSets;
        }
    }
}
