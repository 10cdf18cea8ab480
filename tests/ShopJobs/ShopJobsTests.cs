/*
 * Plays a fresh game as a new player would, through NewPlayer. It taps named objects, runs the
 * game until a text or a condition appears in the Screen dump, and then checks the client's state,
 * the top panel and the server's record in OnServer. Every test opens its own NewPlayer in a using
 * block. The expected numbers imply a start of 5000 cash and 100 gold. The private helpers at the
 * end share the navigation: OpenSection opens the shop on a tab, TapTile taps the shown tile whose
 * product matches, and TopPanelShows reads the dump line after the TopPanel entry.
 */
using System;
using System.Linq;
using Dranera.Troopers.Common;
using UnityEngine;
using Xunit;

namespace Troopers.Tests.ShopJobs
{
    /// <summary>
    /// The shop's jobs as a new player does them, through the screens' own buttons: the base's shop
    /// button and the top panel's cash and gold buttons open the shop, a tap on a product's tile buys
    /// it (through its buy pop-up where it has one), and the workbench opens the chests.
    /// </summary>
    public sealed class ShopJobsTests
    {
        /// <summary>G1: the shop opens on its offers, each tab shows its section, and a shown section's products are no longer new.</summary>
        [Fact]
        public void TheShopButtonOpensTheShopOnItsOffersAndTheTabsShowEachSection()
        {
            using (var player = new NewPlayer())
            {
                // A new player starts with more than two products marked new.
                Assert.True(NewArrivals(player).Length > 2);
                player.Tap("shopButton");
                // The shop opens on the section that holds the starter pack.
                player.RunUntilShown("Starter pack");

                player.Tap("ResourcesTab");
                player.RunUntilShown("Pile of cash");
                // The quotes make this match the whole label, not a longer text that contains it.
                Assert.DoesNotContain("\"Starter pack\"", player.Screen);
                player.Tap("SuppliesTab");
                player.RunUntilShown("Small chest");
                player.Tap("DraftCardsTab");
                player.RunUntilShown("Free draft card");
                // Switching tabs keeps the shop's pop-up open.
                Assert.Contains("popup PopupShop", player.Screen);
                // After all four sections have been shown, only the two free products are still
                // new.
                Assert.Equal(new[] { "ChestFreeCommon", "DraftCardFreeGold" }, NewArrivals(player).OrderBy(id => id));
            }
        }

        /// <summary>G1: the equipment's tiles are marked new the first time their section shows them, and not the next.</summary>
        [Fact]
        public void TheEquipmentIsMarkedNewOnItsSectionsFirstShowingOnly()
        {
            using (var player = new NewPlayer())
            {
                OpenSection(player, "SuppliesTab", "Small chest");
                // Distinct collapses the marks, so a single true means every shown equipment tile
                // is marked new.
                Assert.Equal(new[] { true }, EquipmentMarks(player).Distinct());

                player.Tap("ResourcesTab");
                player.RunUntilShown("Pile of cash");
                player.Tap("SuppliesTab");
                player.RunUntilShown("Small chest");
                // The second showing of the same section leaves every mark off.
                Assert.Equal(new[] { false }, EquipmentMarks(player).Distinct());
            }
        }

        [Fact]
        public void AGoldPackBoughtFromTheTopPanelIsLeftUnpaidByTheStoreAndTheScreenSaysSo()
        {
            using (var player = new NewPlayer())
            {
                // The top panel's gold button opens the shop on the gold packs.
                player.Tap("coinsButton");
                player.RunUntilShown("Handful of gold");

                TapTile(player, product => product.Contents == ShopProductContents.Gold);

                // Billing takes no payment here, so the screen reports it and gold stays at the
                // starting 100 on both the client and the server.
                player.RunUntilShown("Purchase not paid: billing takes no payment here.");
                Assert.Equal(100, player.Game.Player.Resources.Gold);
                Assert.Equal(100, player.OnServer.Gold);
            }
        }

        [Fact]
        public void CashBoughtForGoldFromTheTopPanelShowsOnTheTopPanel()
        {
            using (var player = new NewPlayer())
            {
                player.Tap("cashButton");
                player.RunUntilShown("Pile of cash");

                TapTile(player, product => product.Id == "cash_small");
                // The confirmation states the trade: 10 gold for 1,000 cash.
                player.RunUntilShown("Buy Pile of cash for 10 gold? You get 1,000 cash.");
                player.Tap("yesButton");

                // 5000 + 1000 = 6000 cash and 100 - 10 = 90 gold are awaited on the top panel,
                // then checked on the server.
                player.RunUntil(() => TopPanelShows(player, "6000") && TopPanelShows(player, "90"), "6000 cash and 90 gold on the top panel");
                Assert.Equal(6000, player.OnServer.Cash);
                Assert.Equal(90, player.OnServer.Gold);
            }
        }

        [Fact]
        public void AChestBoughtInTheSuppliesGoesToTheStashForItsGold()
        {
            using (var player = new NewPlayer())
            {
                OpenSection(player, "SuppliesTab", "Small chest");

                TapTile(player, product => product.Id == "ChestPremiumSmallUncommon");
                // The chest tile opens a buy pop-up rather than buying at once.
                player.RunUntil(() => player.Screen.Contains("popup PopupBuyChest"), "the chest's buy pop-up");
                player.Tap("PopupBuyChest/button");

                // Waits for the pop-up to close and for gold to fall from 100 to 70.
                player.RunUntil(() => !player.Screen.Contains("popup PopupBuyChest") && TopPanelShows(player, "70"), "70 gold on the top panel");
                var chest = new ChestIdentity(ChestName.PremiumSmall, ChestTier.Uncommon);
                // The server counts one Uncommon small chest, the one just bought.
                Assert.Equal(1, player.OnServer.CountItems(chest));
                Assert.Equal(70, player.OnServer.Gold);
            }
        }

        [Fact]
        public void ADraftCardBoughtForGoldGoesToTheInventory()
        {
            using (var player = new NewPlayer())
            {
                OpenSection(player, "DraftCardsTab", "Free draft card");
                var common = new DraftCardIdentity(DraftCardName.Common);
                // The count before buying is kept, because the check only expects one more card,
                // not a set number.
                int cards = player.OnServer.CountItems(common);

                TapTile(player, product => product.Id == "DraftCardCommonGold");
                player.RunUntil(() => player.Screen.Contains("popup PopupBuyDraftCard"), "the draft card's buy pop-up");
                // The first option buys a single card.
                player.Tap("optionButton0/blueButton");

                // One common card costs 10 of the 100 gold.
                player.RunUntil(() => TopPanelShows(player, "90"), "90 gold on the top panel");
                Assert.Equal(cards + 1, player.OnServer.CountItems(common));
                Assert.Equal(90, player.OnServer.Gold);
            }
        }

        [Fact]
        public void TenDraftCardsBeyondThePlayersGoldOfferTheGoldPacksInstead()
        {
            using (var player = new NewPlayer())
            {
                OpenSection(player, "DraftCardsTab", "Free draft card");
                TapTile(player, product => product.Id == "DraftCardRareGold");
                player.RunUntil(() => player.Screen.Contains("popup PopupBuyDraftCard"), "the draft card's buy pop-up");

                // The second option, ten Rare cards, costs more gold than the player has, so a
                // gold offer opens instead of a purchase.
                player.Tap("optionButton1/blueButton");
                player.RunUntil(() => player.Screen.Contains("popup PopupBuyGold"), "the offer of gold");
                player.Tap("PopupBuyGold/acceptButton");

                // Accepting the offer closes the card pop-up and leads to the gold packs; nothing
                // was spent and no Rare card was added.
                player.RunUntilShown("Handful of gold");
                Assert.DoesNotContain("popup PopupBuyDraftCard", player.Screen);
                Assert.Equal(100, player.OnServer.Gold);
                Assert.Equal(0, player.OnServer.CountItems(new DraftCardIdentity(DraftCardName.Rare)));
            }
        }

        /// <summary>G6: each equipment slot sells at the price its tile shows, on the server as on the client, and a slot bought out shows Sold Out.</summary>
        [Fact]
        public void EquipmentBoughtForCashFromEachSlotGoesToTheInventoryAndTheSlotHasOneLess()
        {
            using (var player = new NewPlayer())
            {
                OpenSection(player, "SuppliesTab", "Small chest");
                // The starting cash; each purchase takes its tile's price off this figure.
                int cashLeft = 5000;
                // The ids are copied first, and each product is fetched again by id in each round,
                // so its price and count are read anew.
                foreach (var id in player.Game.Shop.GetShopProducts(ShopSection.Supplies).OfType<EquipmentProduct>().Select(product => product.Id).ToList())
                {
                    var product = player.Game.Shop.GetShopProducts(ShopSection.Supplies).OfType<EquipmentProduct>().Single(tile => tile.Id == id);
                    int itemsLeft = product.ItemsLeft;
                    // The price is subtracted before buying, so the wait below expects the cash
                    // left after this purchase.
                    cashLeft -= (int)product.Price.Amount;

                    TapTile(player, tile => tile == product);
                    player.RunUntil(() => player.Screen.Contains("popup PopupBuyEquipment"), "the equipment's buy pop-up");
                    player.Tap("buyOnePrice/button");

                    // The same amount must show on the top panel and on the server, which ties the
                    // tile's price to what the server charges.
                    player.RunUntil(() => TopPanelShows(player, cashLeft.ToString()) && player.OnServer.Cash == cashLeft, "the cash less the price on the top panel and the server");
                    // One copy of each slot's item is expected, so no two slots share an item.
                    Assert.Equal(1, player.OnServer.CountItems(product.EquipmentItem.Identity));
                    // The same product object reports one item fewer after the purchase.
                    Assert.Equal(itemsLeft - 1, product.ItemsLeft);
                }

                // The first slot bought out: its tile shows Sold Out in place of its price, the others keep theirs.
                var boughtOut = player.Game.Shop.GetShopProducts(ShopSection.Supplies).OfType<EquipmentProduct>().First();
                // The first slot is bought out with the buy-all option.
                TapTile(player, tile => tile == boughtOut);
                player.RunUntil(() => player.Screen.Contains("popup PopupBuyEquipment"), "the equipment's buy pop-up");
                player.Tap("buyAllPrice/button");
                player.RunUntilShown("Sold Out");
                var tiles = UnityEngine.Object.FindObjectsOfType<EquipmentItemProductView>().Where(view => view.gameObject.activeInHierarchy).ToList();
                // Six equipment tiles are shown, and the bought-out tile is the only one without a
                // price view.
                Assert.Equal(6, tiles.Count);
                Assert.All(tiles, tile => Assert.Equal(tile.Product.Id != boughtOut.Id, tile.GetComponentsInChildren<ShopProductPriceView>().Any()));
            }
        }

        [Fact]
        public void TheStarterOfferBoughtFromTheShopGivesItsCashAndDraftCards()
        {
            using (var player = new NewPlayer())
            {
                player.Tap("shopButton");
                player.RunUntilShown("Starter pack");

                var uncommon = new DraftCardIdentity(DraftCardName.Uncommon);
                int cards = player.OnServer.CountItems(uncommon);

                // The starter pack is the offer tile of the opening section.
                TapTile(player, product => product.Contents == ShopProductContents.Offer);
                player.RunUntil(() => player.Screen.Contains("popup PopupBuyDraftCard"), "the offer's buy pop-up");
                // The offer buys through the draft card pop-up, whose first option takes it.
                player.Tap("optionButton0/blueButton");

                // The offer takes 50 of the 100 gold and raises cash from 5000 to 10000.
                player.RunUntil(() => TopPanelShows(player, "10000") && TopPanelShows(player, "50"), "10000 cash and 50 gold on the top panel");
                // The offer adds two Uncommon cards.
                Assert.Equal(cards + 2, player.OnServer.CountItems(uncommon));
                Assert.DoesNotContain("\"Starter pack\"", player.Screen);

                // The server's next offer, the premium one, follows; billing takes no payment for it.
                player.RunUntil(() => player.Screen.Contains("screen RecruitmentScreen"), "the recruitment of the offer's cards");
                player.Tap("RecruitmentScreen/backButton");
                player.RunUntil(() => player.Screen.Contains("screen BaseOverviewScreen"), "the base overview");
                player.Tap("shopButton");
                player.RunUntilShown("Premium pack");
                TapTile(player, product => product.Contents == ShopProductContents.Offer);
                player.RunUntil(() => player.Screen.Contains("popup PopupBuyOffer"), "the premium offer's buy pop-up");
                player.Tap("PopupBuyOffer/button");
                // A fixed one-second wait gives the premium purchase time to reach the server,
                // where gold still reads 50 because billing took no payment.
                player.Session.Wait(1f);
                Assert.Equal(50, player.OnServer.Gold);
                // The server keeps the premium offer as its only offer; the starter offer is no
                // longer listed.
                Assert.Equal("offer_premium", player.OnServer.Offers.Single().ConfigurationId);
            }
        }

        /// <summary>G8: the starter offer bought from the pop-up that a new player is shown gives its cash and cards once.</summary>
        [Fact]
        public void TheStarterOfferBoughtFromItsPopUpGivesItsCashAndDraftCardsOnce()
        {
            // This player taps the named button on the starter offer pop-up that is shown at the
            // start.
            using (var player = new NewPlayer(starterOfferButton: "button"))
            {
                player.RunUntil(() => player.OnServer.Gold == 50, "the offer bought on the server");
                // The extra second gives a repeated purchase time to show before the counts are
                // checked.
                player.Session.Wait(1f);

                // The screen dump is the failure message, so a miss shows what was on the screen.
                Assert.True(TopPanelShows(player, "10000") && TopPanelShows(player, "50"), player.Screen);
                Assert.Equal(10000, player.OnServer.Cash);
                Assert.Equal(2, player.OnServer.CountItems(new DraftCardIdentity(DraftCardName.Uncommon)));
                // The client's inventory agrees with the server: two Uncommon cards, not four.
                Assert.Equal(2, player.Game.Player.GetInventoryAccess<DraftCard>().GetCount(card => card.Identity.Name == DraftCardName.Uncommon));
            }
        }

        [Fact]
        public void TheAdChestWithNoVideoTellsThePlayerSo()
        {
            using (var player = new NewPlayer())
            {
                OpenSection(player, "SuppliesTab", "Watch a video to get a chest");

                // The ad chest is matched by its product type rather than by an id.
                TapTile(player, product => product is ChestAdProduct);

                player.RunUntilShown("No video is available right now. Try again later.");
                // With no video there is no Ads chest on the server.
                Assert.Equal(0, player.OnServer.CountItems(new ChestIdentity(ChestName.Ads, ChestTier.Common)));
            }
        }

        [Fact]
        public void TheWorkbenchOpensAllTheChestsAndShowsWhatTheyHeld()
        {
            using (var player = new NewPlayer())
            {
                OpenWorkbenchWithASmallChest(player);

                player.Tap("openAllButton");

                player.RunUntil(() => player.Screen.Contains("popup PopupWorkbenchReward"), "the chests' reward");
                // This is the server's cash after opening. The reward pop-up shows the gain, which
                // is this figure less the starting 5000, since the chest was bought with gold.
                int cash = player.OnServer.Cash;
                // Two seconds let the reward's display reach its cash amount.
                player.Session.Wait(2f);
                Assert.Contains("\"" + (cash - 5000) + "\"", player.Screen);
                player.Tap("skipViewButton");
                // After skipping, the top panel must show the server's cash.
                player.RunUntil(() => !player.Screen.Contains("popup PopupWorkbenchReward") && TopPanelShows(player, cash.ToString()), "the chests' cash on the top panel");
                // The chest was used up.
                Assert.Equal(0, player.OnServer.CountItems(new ChestIdentity(ChestName.PremiumSmall, ChestTier.Uncommon)));
                Assert.Equal(player.OnServer.Gold, player.Game.Player.Resources.Gold);
                // No chest buttons are left at the workbench.
                Assert.DoesNotContain("itemButton", player.Screen);
            }
        }

        [Fact]
        public void AChestTappedAtTheWorkbenchDealsItsCardsOneTapAtATime()
        {
            using (var player = new NewPlayer())
            {
                OpenWorkbenchWithASmallChest(player);

                // Tapping the chest itself deals its cards one tap at a time.
                player.Tap("itemButton");
                // A label starting with + marks the first card.
                player.RunUntil(() => player.Screen.Contains("\"+"), "the first card");
                int cash = player.OnServer.Cash;
                // While the cards are being dealt, the top panel still shows 5000 cash.
                Assert.True(TopPanelShows(player, "5000"), "The chest's reward is applied once its cards are seen.");
                // Taps the workbench until the client's cash plus gold equals the server's, at
                // most five times with 1.5 seconds between taps, so a stuck deal ends the loop.
                for (int i = 0; i < 5 && player.Game.Player.Resources.Cash + player.Game.Player.Resources.Gold != cash + player.OnServer.Gold; i++)
                {
                    player.Tap("WorkbenchController");
                    player.Session.Wait(1.5f);
                }

                int gold = player.OnServer.Gold;
                // Once every card has been seen, the chest's cash and gold show on the top panel.
                player.RunUntil(() => TopPanelShows(player, cash.ToString()) && TopPanelShows(player, gold.ToString()), "the chest's cash and gold on the top panel");
                Assert.Equal(0, player.OnServer.CountItems(new ChestIdentity(ChestName.PremiumSmall, ChestTier.Uncommon)));
                Assert.DoesNotContain("itemButton", player.Screen);
            }
        }

        /// <summary>
        /// Leaves the player at the workbench with one Uncommon small chest, closing the shop
        /// pop-up before tapping the chests button.
        /// </summary>
        private static void OpenWorkbenchWithASmallChest(NewPlayer player)
        {
            BuySmallChest(player);
            player.Tap("PopupShop/closeButton");
            player.Tap("chestsButton");
            player.RunUntil(() => player.Screen.Contains("screen WorkbenchScreen"), "the workbench");
        }

        /// <summary>
        /// Buys one Uncommon small chest for gold and waits for its buy pop-up to close.
        /// </summary>
        private static void BuySmallChest(NewPlayer player)
        {
            OpenSection(player, "SuppliesTab", "Small chest");
            TapTile(player, product => product.Id == "ChestPremiumSmallUncommon");
            player.RunUntil(() => player.Screen.Contains("popup PopupBuyChest"), "the chest's buy pop-up");
            player.Tap("PopupBuyChest/button");
            player.RunUntil(() => !player.Screen.Contains("popup PopupBuyChest"), "the chest bought");
        }

        private static void OpenSection(NewPlayer player, string tab, string shownText)
        {
            player.Tap("shopButton");
            // Waits for the shop pop-up before tapping a tab, since the tabs sit inside it.
            player.RunUntil(() => player.Screen.Contains("popup PopupShop"), "the shop");
            player.Tap(tab);
            player.RunUntilShown(shownText);
        }

        private static void TapTile(NewPlayer player, Func<ShopProduct, bool> match)
        {
            // Takes the first active tile that has a product matching the test; First throws if
            // none is shown. The tap goes by the tile's GameObject name.
            var tile = UnityEngine.Object.FindObjectsOfType<ShopProductView>().First(view => view.gameObject.activeInHierarchy && view.Product != null && match(view.Product));
            player.Tap(tile.name);
        }

        private static bool TopPanelShows(NewPlayer player, string text)
        {
            // The panel's values are on the dump line just after the one starting with TopPanel.
            // The text is matched with its quotes, so 90 does not match inside 900.
            var topPanel = player.Screen.Split('\n').SkipWhile(line => !line.StartsWith("TopPanel")).Skip(1).First();
            return topPanel.Contains("\"" + text + "\"");
        }

        /// <summary>Whether each shown equipment tile shows its mark of a new arrival.</summary>
        private static bool[] EquipmentMarks(NewPlayer player)
        {
            // Reads each active equipment tile's newIndicator child by that child's own active
            // flag.
            return UnityEngine.Object.FindObjectsOfType<EquipmentItemProductView>().Where(view => view.gameObject.activeInHierarchy)
                .Select(view => view.transform.Find("newIndicator").gameObject.activeSelf).ToArray();
        }

        /// <summary>The shop's products marked new (a free one stays new while it is free).</summary>
        private static string[] NewArrivals(NewPlayer player)
        {
            // Asks the shop for the products whose IsNewArrival is set and returns their ids.
            return player.Game.Shop.GetShopProducts(product => product.IsNewArrival).Select(product => product.Id).ToArray();
        }
    }
}
