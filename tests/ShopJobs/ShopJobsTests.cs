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
        [Fact]
        public void TheShopButtonOpensTheShopOnItsOffersAndTheTabsShowEachSection()
        {
            using (var player = new NewPlayer())
            {
                player.Tap("shopButton");
                player.RunUntilShown("Starter pack");

                player.Tap("ResourcesTab");
                player.RunUntilShown("Pile of cash");
                Assert.DoesNotContain("\"Starter pack\"", player.Screen);
                player.Tap("SuppliesTab");
                player.RunUntilShown("Small chest");
                player.Tap("DraftCardsTab");
                player.RunUntilShown("Free draft card");
                Assert.Contains("popup PopupShop", player.Screen);
            }
        }

        [Fact]
        public void AGoldPackBoughtFromTheTopPanelIsLeftUnpaidByTheStoreAndTheScreenSaysSo()
        {
            using (var player = new NewPlayer())
            {
                player.Tap("coinsButton");
                player.RunUntilShown("Handful of gold");

                TapTile(player, product => product.Contents == ShopProductContents.Gold);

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
                player.RunUntilShown("Buy Pile of cash for 10 gold? You get 1,000 cash.");
                player.Tap("yesButton");

                player.RunUntil(() => TopPanelShows(player, "6000") && TopPanelShows(player, "90"), "6000 cash and 90 gold on the top panel");
                Assert.Equal(6000, player.OnServer.Cash);
                Assert.Equal(90, player.OnServer.Gold);
            }
        }

        private static void TapTile(NewPlayer player, Func<ShopProduct, bool> match)
        {
            var tile = UnityEngine.Object.FindObjectsOfType<ShopProductView>().First(view => view.gameObject.activeInHierarchy && view.Product != null && match(view.Product));
            player.Tap(tile.name);
        }

        private static bool TopPanelShows(NewPlayer player, string text)
        {
            var topPanel = player.Screen.Split('\n').SkipWhile(line => !line.StartsWith("TopPanel")).Skip(1).First();
            return topPanel.Contains("\"" + text + "\"");
        }
    }
}
