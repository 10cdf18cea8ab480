using System;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;
using Troopers.Host;
using Xunit;

namespace Troopers.Tests.Shop
{
    /// <summary>
    /// The shop's rules, through the game as the host starts it, against the game server stand-in: a
    /// new player registered on the registration screen (100 gold, no draft card parts) and the
    /// configured products.
    /// </summary>
    public sealed class ShopTests : IDisposable
    {
        private readonly NewPlayer player = new NewPlayer("Shop Testers");
        private readonly GameSession session;
        private readonly Game game;

        public ShopTests()
        {
            session = player.Session;
            game = player.Game;
        }

        public void Dispose()
        {
            player.Dispose();
        }

        [Fact]
        public void APriceIsPaidWhenThePlayerCanCoverIt()
        {
            // The player starts with 100 gold and no parts, so only the gold price can be covered.
            var rareForGold = GetPaidDraftCard(DraftCardName.Rare, PriceType.Gold);
            Assert.True(rareForGold.CanAcquire());
            Assert.False(GetPaidDraftCard(DraftCardName.Rare, PriceType.DraftCardPart).CanAcquire());

            rareForGold.Acquire(1);

            // 100 starting gold minus the rare card's gold price leaves 10, which makes that price
            // 90.
            Assert.Equal(10, game.Player.Resources.Gold);
            Assert.Equal(1, game.Player.GetInventoryAccess<DraftCard>().GetCount(card => card.Identity.Name == DraftCardName.Rare));
            // With 10 gold left the rare card is out of reach, while the common card still costs
            // no more than 10.
            Assert.False(GetPaidDraftCard(DraftCardName.Rare, PriceType.Gold).CanAcquire());
            Assert.True(GetPaidDraftCard(DraftCardName.Common, PriceType.Gold).CanAcquire());
            // The client's gold changes at once, but the server's record only changes once the
            // request is handled, so the test runs frames until it shows 10.
            RunFramesUntil(() => session.Server.Players.Single().Gold == 10);
        }

        [Fact]
        public void AStorePurchaseThatTheStoreRefusesFailsAndChangesNothing()
        {
            game.Shop.LoadPurchasesList();
            var goldPack = game.Shop.GetShopProducts(ShopSection.Resources).OfType<GoldOfferProduct>().First();
            ProductAcquiringFinishedEventArgs finished = null;
            game.Shop.ProductAcquiringFinished += e => finished = e;

            goldPack.Acquire();

            // No frames run after Acquire, so the refusal event must already have been raised
            // inside Acquire; otherwise finished is still null here.
            Assert.False(finished.IsSucceeded);
            Assert.Equal(100, game.Player.Resources.Gold);
            Assert.False(game.Player.AccountInfo.HasPurchases);
            var goldPacks = game.Shop.GetShopProducts(ShopSection.Resources).OfType<GoldProduct>().ToList();
            Assert.NotEmpty(goldPacks);
            // After the refusal, every gold product is still an offer product, so the failed
            // purchase replaced none of them.
            Assert.All(goldPacks, product => Assert.IsType<GoldOfferProduct>(product));
        }

        [Fact]
        public void TheFreeDraftCardComesBackOnlyWhenItsIntervalHasPassed()
        {
            var interval = new GameConfigProvider().ShopConfiguration.FreeDraftCardAvailabilityInterval;
            // The client's clock runs a round trip behind the server's: the card is free once it catches up.
            RunFramesUntil(() => GetFreeDraftCard().CanAcquire());

            GetFreeDraftCard().Acquire();
            // The next checks read the server's clock, so they must wait until the server has
            // answered the acquisition.
            WaitForTheServersAnswers();

            Assert.False(GetFreeDraftCard().CanAcquire());
            // Just after the claim, the timer should show about the full interval, within one
            // minute.
            Assert.InRange(GetFreeDraftCard().Timer.RemainingTime, interval - TimeSpan.FromMinutes(1), interval);
            // The server clock is moved to one minute short of the interval, and the card must
            // still be locked.
            ServerTime.UpdateServerDeltaTime(DateTime.UtcNow + interval - TimeSpan.FromMinutes(1), TimeSpan.Zero);
            Assert.False(GetFreeDraftCard().CanAcquire());
            ServerTime.UpdateServerDeltaTime(DateTime.UtcNow + interval + TimeSpan.FromSeconds(1), TimeSpan.Zero);
            Assert.True(GetFreeDraftCard().CanAcquire());
        }

        private UnlimitedPaidDraftCardProduct GetPaidDraftCard(DraftCardName name, PriceType priceType)
        {
            // Single throws unless exactly one product has this card name and price type.
            return game.Shop.GetShopProducts(ShopSection.DraftCards).OfType<UnlimitedPaidDraftCardProduct>()
                .Single(product => product.DraftCardName == name && product.Price.Type == priceType);
        }

        private FreeDraftCardProduct GetFreeDraftCard()
        {
            return game.Shop.GetShopProducts(ShopSection.DraftCards).OfType<FreeDraftCardProduct>().Single();
        }

        /// <summary>
        /// The client sends its requests one at a time, so once a request sent now is answered, so
        /// are those sent before it (and the server's clock is read from them).
        /// </summary>
        private void WaitForTheServersAnswers()
        {
            var synchronized = false;
            var operation = game.ComponentContainer.GetComponent<IPlayerComponent>().SynchronizeEnergy();
            // The handler is attached before Send so that an early answer is not missed.
            operation.Succeeded += e => synchronized = true;
            operation.Send();
            RunFramesUntil(() => synchronized);
        }

        private void RunFramesUntil(Func<bool> condition)
        {
            Assert.True(session.RunUntil(condition, 10f), "The game did not get there in time.");
        }
    }
}
