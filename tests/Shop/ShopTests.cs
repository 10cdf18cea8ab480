using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Troopers.Tests.Shop
{
    /// <summary>
    /// The shop's rules, through the game as the start scene builds it, against the game server
    /// stand-in: a new player (100 gold, no draft card parts) and the configured products.
    /// </summary>
    public sealed class ShopTests : IDisposable
    {
        private readonly GameServerHost server = new GameServerHost();
        private readonly Game game;

        public ShopTests()
        {
            Engine.Reset();
            server.Start(GameServerHost.GetFreePort());
            Environment.SetEnvironmentVariable(WebApiConnections.UrlOverrideVariable, server.Url);
            Engine.RegisterScene("Start", BuildStartScene);
            SceneManager.LoadScene("Start");
            Engine.Step(0.02f);

            game = GameContext.Game;
            game.InitializeCommunicationWithServer();
            RunFramesUntil(() => game.ServerUrl != null);
            game.AuthorizationController.RegisterWithDevice("Shop Testers");
            RunFramesUntil(() => game.Player.IsLoggedIn);
        }

        public void Dispose()
        {
            Engine.Reset();
            ServerTime.UpdateServerDeltaTime(DateTime.UtcNow, TimeSpan.Zero);
            Environment.SetEnvironmentVariable(WebApiConnections.UrlOverrideVariable, null);
            server.Dispose();
        }

        [Fact]
        public void APriceIsPaidWhenThePlayerCanCoverIt()
        {
            var rareForGold = GetPaidDraftCard(DraftCardName.Rare, PriceType.Gold);
            Assert.True(rareForGold.CanAcquire());
            Assert.False(GetPaidDraftCard(DraftCardName.Rare, PriceType.DraftCardPart).CanAcquire());

            rareForGold.Acquire(1);

            Assert.Equal(10, game.Player.Resources.Gold);
            Assert.Equal(1, game.Player.GetInventoryAccess<DraftCard>().GetCount(card => card.Identity.Name == DraftCardName.Rare));
            Assert.False(GetPaidDraftCard(DraftCardName.Rare, PriceType.Gold).CanAcquire());
            Assert.True(GetPaidDraftCard(DraftCardName.Common, PriceType.Gold).CanAcquire());
            RunFramesUntil(() => server.Players.Single().Gold == 10);
        }

        [Fact]
        public void AStorePurchaseThatTheStoreRefusesFailsAndChangesNothing()
        {
            game.Shop.LoadPurchasesList();
            var goldPack = game.Shop.GetShopProducts(ShopSection.Resources).OfType<GoldOfferProduct>().First();
            ProductAcquiringFinishedEventArgs finished = null;
            game.Shop.ProductAcquiringFinished += e => finished = e;

            goldPack.Acquire();

            Assert.False(finished.IsSucceeded);
            Assert.Equal(100, game.Player.Resources.Gold);
            Assert.False(game.Player.AccountInfo.HasPurchases);
            var goldPacks = game.Shop.GetShopProducts(ShopSection.Resources).OfType<GoldProduct>().ToList();
            Assert.NotEmpty(goldPacks);
            Assert.All(goldPacks, product => Assert.IsType<GoldOfferProduct>(product));
        }

        [Fact]
        public void TheFreeDraftCardComesBackOnlyWhenItsIntervalHasPassed()
        {
            var interval = new GameConfigProvider().ShopConfiguration.FreeDraftCardAvailabilityInterval;
            Assert.True(GetFreeDraftCard().CanAcquire());

            GetFreeDraftCard().Acquire();
            WaitForTheServersAnswers();

            Assert.False(GetFreeDraftCard().CanAcquire());
            Assert.InRange(GetFreeDraftCard().Timer.RemainingTime, interval - TimeSpan.FromMinutes(1), interval);
            ServerTime.UpdateServerDeltaTime(DateTime.UtcNow + interval - TimeSpan.FromMinutes(1), TimeSpan.Zero);
            Assert.False(GetFreeDraftCard().CanAcquire());
            ServerTime.UpdateServerDeltaTime(DateTime.UtcNow + interval + TimeSpan.FromSeconds(1), TimeSpan.Zero);
            Assert.True(GetFreeDraftCard().CanAcquire());
        }

        /// <summary>
        /// The start scene's persistent objects, with RunBehaviour last: it builds the game from them.
        /// </summary>
        private static void BuildStartScene()
        {
            var restClient = new GameObject("RestClient");
            restClient.AddComponent<RestClient>();
            restClient.AddComponent<RestClientFailureHandler>();
            new GameObject("SceneLoadingController").AddComponent<SceneLoadingController>();
            new GameObject("Metronome").AddComponent<Metronome>();
            new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
            new GameObject("ProgressHUD").AddComponent<ProgressHUD>();
            new GameObject("PushNotificationsRegistrator").AddComponent<PushNotificationsRegistrator>();
            new GameObject("RunBehaviour").AddComponent<RunBehaviour>();
        }

        private UnlimitedPaidDraftCardProduct GetPaidDraftCard(DraftCardName name, PriceType priceType)
        {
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
            operation.Succeeded += e => synchronized = true;
            operation.Send();
            RunFramesUntil(() => synchronized);
        }

        private static void RunFramesUntil(Func<bool> condition)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(stopwatch.Elapsed < TimeSpan.FromSeconds(10), "The game did not get there in time.");
                Engine.Step(0.02f);
                Thread.Sleep(5);
            }
        }
    }
}
