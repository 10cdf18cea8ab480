/*
 * Builds small ClientGameConfig instances by hand and checks the lookups that the configuration
 * base classes compute from them: soldier levels, ranks and stats, player levels, energy and
 * rename prices, cash–gold conversion and shop prices. It also checks the typed parameters of
 * tutorial conditions and the way a Stash splits a reward. Each configuration test fills the
 * tables its lookup reads and wraps the config in one of the private sealed subclasses at the end,
 * so that the base's members can be called. It then asserts exact values and the exceptions thrown
 * for missing rows or bad arguments.
 */
using System;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration;
using Dranera.Troopers.Common.Configuration.Data;
using Xunit;

namespace Troopers.Tests.SharedLibrary
{
    /// <summary>
    /// L1, L2 and L6: game-rule lookups from a small configuration, the tutorial data model, and
    /// rewards kept in a mission stash.
    /// </summary>
    public class ConfigurationTests
    {
        [Fact]
        public void SoldierLevelRankAndStatComeFromTheSoldierTables()
        {
            var config = new ClientGameConfig();
            // The levels go in as 1, 2, 4, 3, so the expectations below hold only if the lookups
            // do not depend on insertion order. The SoldierLevel helper makes all four of them
            // Common.
            config.SoldierLevelsConfig.Add(SoldierLevel(1, SoldierRank.Private, 0));
            config.SoldierLevelsConfig.Add(SoldierLevel(2, SoldierRank.Private, 100));
            config.SoldierLevelsConfig.Add(SoldierLevel(4, SoldierRank.Corporal, 400));
            config.SoldierLevelsConfig.Add(SoldierLevel(3, SoldierRank.Corporal, 250));
            config.SoldierRanksConfig.Add(new SoldierRankConfig { SoldierRank = SoldierRank.Private, SoldierStatMultiplier = 1 });
            config.SoldierRanksConfig.Add(new SoldierRankConfig { SoldierRank = SoldierRank.Corporal, SoldierStatMultiplier = 1.5 });
            config.SoldierStatsConfig.Add(new SoldierStatConfig
            {
                SoldierRarity = Rarity.Common,
                SoldierClass = SoldierClass.Sniper,
                SoldierSpecialization = SoldierSpecialization.Spec1,
                SoldierStat = SoldierStat.Attack,
                SoldierStatBaseValue = 100,
                SoldierStatGrowthSpeed = 5
            });
            var soldiers = new Soldiers(config);
            var signature = new SoldierSignature(Rarity.Common, SoldierClass.Sniper, SoldierSpecialization.Spec1);

            // 180 experience passes level 2's threshold of 100 but not level 3's 250, so the level
            // is 2.
            Assert.Equal(2, soldiers.GetLevel(Rarity.Common, 180));
            // 400 equals level 4's threshold exactly, so reaching a threshold counts as having
            // that level.
            Assert.Equal(4, soldiers.GetLevel(Rarity.Common, 400));
            // Corporal is the highest rank that any Common level carries.
            Assert.Equal(SoldierRank.Corporal, soldiers.GetMaxRank(Rarity.Common));
            // Corporal covers levels 3 and 4, so level 4 is the second level within that rank.
            Assert.Equal(2, soldiers.GetLevelInRank(Rarity.Common, SoldierRank.Corporal, 4));
            // The expected 175 is 100 + 5 × 10 × 1.5: the base value plus the growth over level
            // 10, scaled by Corporal's multiplier. Scaling the base as well would give 225.
            Assert.Equal(175, soldiers.GetStatValue(SoldierStat.Attack, signature, SoldierRank.Corporal, 10));
            // Rare has no level rows, so the lookup throws instead of returning a default level.
            Assert.Throws<InvalidOperationException>(() => soldiers.GetLevel(Rarity.Rare, 180));
        }

        [Fact]
        public void TutorialConditionReadsItsTypedParameters()
        {
            var part = new TutorialPartConfig { Name = "Recruit" };
            // Each parameter fills only the value field of its kind, and the getters below read
            // integer and string values by parameter name.
            part.StartCondition.Parameters.Add(new TutorialParameter { Name = TutorialParameterName.SoldiersNotLessThan, ValueInteger = 3 });
            part.StartCondition.Parameters.Add(new TutorialParameter { Name = TutorialParameterName.ButtonTag, ValueString = "Recruit" });

            Assert.Equal(3, part.StartCondition.GetIntegerParameter(TutorialParameterName.SoldiersNotLessThan));
            Assert.Equal("Recruit", part.StartCondition.GetStringParameter(TutorialParameterName.ButtonTag));
            // SkipCondition was never set up, yet it can be queried, so a new part comes with both
            // conditions in place.
            Assert.False(part.SkipCondition.HasParameter(TutorialParameterName.ButtonTag));
            // An absent parameter throws rather than yielding null; HasParameter is the check that
            // does not throw.
            Assert.Throws<InvalidOperationException>(() => part.SkipCondition.GetStringParameter(TutorialParameterName.ButtonTag));
        }

        [Fact]
        public void PlayerLevelIsTheHighestThresholdReached()
        {
            var config = new ClientGameConfig();
            // The rows go in as 3, 1, 2, so the results below cannot come from insertion order.
            config.PlayerLevelsConfig.Add(new PlayerLevelConfig { Level = 3, RequiredExperience = 250, MaxEnergy = 40 });
            config.PlayerLevelsConfig.Add(new PlayerLevelConfig { Level = 1, RequiredExperience = 0, MaxEnergy = 30 });
            config.PlayerLevelsConfig.Add(new PlayerLevelConfig { Level = 2, RequiredExperience = 100, MaxEnergy = 35 });
            var players = new Players(config);

            // 99 falls short of level 2's 100, so the player stays at level 1, whose threshold is
            // 0.
            Assert.Equal(1, players.GetLevel(99));
            Assert.Equal(2, players.GetLevel(180));
            // 250 meets level 3's threshold exactly.
            Assert.Equal(3, players.GetLevel(250));
            // 100 experience is level 2, and level 2's row gives 35 energy.
            Assert.Equal(35, players.GetMaxEnergy(players.GetLevel(100)));
            // -1 is below the lowest threshold of 0, so no level matches and the lookup throws.
            Assert.Throws<InvalidOperationException>(() => players.GetLevel(-1));
        }

        [Fact]
        public void RenameIsFreeForTheFreeCountThenCostsTheFlatPrice()
        {
            var config = new ClientGameConfig();
            config.BasicPricesConfig.FreePlayerRenamesCount = 1;
            config.BasicPricesConfig.PlayerRenamePriceGold = 50;
            var players = new Players(config);

            // The argument counts renames from 1. The first rename is within the free count of 1;
            // the second is past it and costs the flat 50 gold.
            Assert.Equal(0, players.GetRenamePriceGold(1));
            Assert.Equal(50, players.GetRenamePriceGold(2));
        }

        [Fact]
        public void CashAndGoldConvertAlongTheirBandAndBack()
        {
            // Cash bands: 1..800 for 1..10 gold, 800..5000 for 10..100 gold.
            var config = new ClientGameConfig();
            // The cash at each end of a band is gold times the cash per gold there: 1 × 100 = 100
            // and 10 × 80 = 800 for this band, then 10 × 80 = 800 and 100 × 50 = 5000 for the
            // next.
            config.BasicPricesConfig.CashGoldConfigs.Add(new CashGoldConfig { GoldMin = 1, OneGoldInCashMin = 100, GoldMax = 10, OneGoldInCashMax = 80 });
            config.BasicPricesConfig.CashGoldConfigs.Add(new CashGoldConfig { GoldMin = 10, OneGoldInCashMin = 80, GoldMax = 100, OneGoldInCashMax = 50 });
            var shop = new Shop(config);

            Assert.Equal(10, shop.GetCashPriceInGold(800));
            // 2900 sits halfway from 800 to 5000, and 55 sits halfway from 10 to 100, so the
            // expected values fit a straight line across the second band.
            Assert.Equal(55, shop.GetCashPriceInGold(2900));
            Assert.Equal(100, shop.GetCashPriceInGold(5000));
            // The reverse conversion hits the same points, so 10 and 55 gold give back the cash
            // amounts above.
            Assert.Equal(800, shop.GetGoldPriceInCash(10));
            Assert.Equal(2900, shop.GetGoldPriceInCash(55));
            // Zero cash lies below the first band and converts to zero gold without throwing.
            Assert.Equal(0, shop.GetCashPriceInGold(0));
        }

        [Fact]
        public void EquipmentPriceRisesByTheStartPriceForEachItemSold()
        {
            var config = new ClientGameConfig();
            // Only Rare equipment has a sale row. Its start price of 10 is both the first item's
            // price and the step each further item adds.
            config.ShopConfig.EquipmentSalesConfig.Add(new EquipmentSaleConfig { EquipmentSetMaxRarity = Rarity.Rare, EquipmentItemStartPriceCash = 10 });
            var shop = new Shop(config);

            // Two sold: the next three cost 30 + 40 + 50.
            Assert.Equal(120, shop.GetEquipmentItemPriceCash(Rarity.Rare, 2, 3));
            // Epic has no sale row, so the lookup throws.
            Assert.Throws<InvalidOperationException>(() => shop.GetEquipmentItemPriceCash(Rarity.Epic, 0, 1));
            // Buying zero items is refused as a bad argument, with an ArgumentException that is
            // distinct from the missing-row case.
            Assert.Throws<ArgumentException>(() => shop.GetEquipmentItemPriceCash(Rarity.Rare, 0, 0));
        }

        [Fact]
        public void ChestAndDraftCardPricesAreFoundBySlot()
        {
            var config = new ClientGameConfig();
            // Chest prices are keyed by chest name and tier together; two tiers of the same chest
            // hold different prices.
            config.ShopConfig.ChestSalesConfig.Add(new ChestSaleSlotConfig { ChestName = ChestName.PremiumSmall, ChestTier = ChestTier.Common, Price = new Price(PriceType.Gold, 50) });
            config.ShopConfig.ChestSalesConfig.Add(new ChestSaleSlotConfig { ChestName = ChestName.PremiumSmall, ChestTier = ChestTier.Rare, Price = new Price(PriceType.Gold, 200) });
            // Two slots sell the Rare card, one for gold and one for parts. GetDraftCardPrice
            // picks between them by the PriceType it is asked for.
            config.ShopConfig.DraftCardSalesConfig.Add(new DraftCardSaleSlotConfig { CardName = DraftCardName.Rare, CardPrice = new Price(PriceType.Gold, 90) });
            config.ShopConfig.DraftCardSalesConfig.Add(new DraftCardSaleSlotConfig { CardName = DraftCardName.Rare, CardPrice = new PriceInDraftCardParts(DraftCardPartName.Rare, 10) });
            var shop = new Shop(config);

            Assert.Equal(200, shop.GetChestPrice(ChestName.PremiumSmall, ChestTier.Rare).Amount);
            Assert.Equal(90, shop.GetDraftCardPrice(DraftCardName.Rare, PriceType.Gold).Amount);

            // A price times a count keeps its kind: three cards cost thirty rare parts.
            var partsForThree = Assert.IsType<PriceInDraftCardParts>(3 * shop.GetDraftCardPrice(DraftCardName.Rare, PriceType.DraftCardPart));
            Assert.Equal(30, partsForThree.Amount);
            Assert.Equal(DraftCardPartName.Rare, partsForThree.PartName);
            // No slot exists for PvPMedium, so the lookup throws.
            Assert.Throws<InvalidOperationException>(() => shop.GetChestPrice(ChestName.PvPMedium, ChestTier.Rare));
        }

        [Fact]
        public void StashKeepsItemsAndHandsBackCurrenciesAndConsumables()
        {
            var commonChests = new InventoryItemIdentityStack(new ChestIdentity(ChestName.PremiumSmall, ChestTier.Common), 1);
            // The constructor's three numbers come back as Cash, Gold and Experience, in that
            // order.
            var first = new PlayerReward(100, 5, 20);
            first.AddInventoryItem(commonChests);
            first.AddInventoryItem(new InventoryItemIdentityStack(new ConsumableItemIdentity(ConsumableItemName.Heal), 2));
            var second = new PlayerReward();
            second.AddInventoryItem(new InventoryItemIdentityStack(new ChestIdentity(ChestName.PremiumSmall, ChestTier.Common), 2));
            second.AddInventoryItem(new InventoryItemIdentityStack(new ChestIdentity(ChestName.PremiumSmall, ChestTier.Rare), 1));
            var stash = new Stash();

            // AddReward returns the part of the reward that is handed out at once: the currencies
            // and the consumable. The chests stay in the stash.
            PlayerReward immediate = stash.AddReward(first);
            stash.AddReward(second);

            Assert.Equal(new[] { 100, 5, 20 }, new[] { immediate.Cash, immediate.Gold, immediate.Experience });
            var heal = Assert.Single(immediate.InventoryItems);
            Assert.Equal(2, heal.ItemsCount);
            // The stash keeps none of the cash it was given.
            Assert.Equal(0, stash.Reward.Cash);
            // The Common chests from both rewards merge into one stack of 1 + 2 = 3, beside the
            // single Rare chest.
            Assert.Equal(new[] { 3, 1 }, stash.Reward.InventoryItems.Select(item => item.ItemsCount));
            // The caller's stack still counts 1, so the merge into 3 did not change the stack
            // object that was passed in.
            Assert.Equal(1, commonChests.ItemsCount);
        }

        /// <summary>
        /// Builds a level row for Common rarity, the only rarity the soldier test fills.
        /// </summary>
        private static SoldierLevelConfig SoldierLevel(int level, SoldierRank rank, int experience)
        {
            return new SoldierLevelConfig { Level = level, SoldierRarity = Rarity.Common, SoldierRank = rank, RequiredExperience = experience };
        }

        /// <summary>
        /// These minimal subclasses pass a config to each configuration base, so the tests can call
        /// the base lookups with nothing added.
        /// </summary>
        private sealed class Soldiers : SoldierConfigurationBase
        {
            public Soldiers(ClientGameConfig config) : base(config)
            {
            }
        }

        private sealed class Players : PlayerConfigurationBase
        {
            public Players(ClientGameConfig config) : base(config)
            {
            }
        }

        private sealed class Shop : ShopConfigurationBase
        {
            public Shop(ClientGameConfig config) : base(config)
            {
            }
        }
    }
}
