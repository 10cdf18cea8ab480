using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Troopers.Host;
using Xunit;

namespace Troopers.Tests.Start
{
    /// <summary>
    /// The start as a new player meets it: the host's scenes on the engine stand-in against the server
    /// stand-in in-process, with the game's own persistent data folder; the splash leads to the
    /// registration screen, which the tests drive through its input field and button.
    /// </summary>
    public sealed class StartTests : IDisposable
    {
        private readonly string dataFolder = Path.Combine(Path.GetTempPath(), "troopers-start-" + Guid.NewGuid().ToString("N"));
        private readonly GameSession session;

        public StartTests()
        {
            session = new GameSession(dataFolder);
            session.StartServer();
            session.Launch();
            Assert.True(session.RunUntil(() => session.SceneName == "Registration"), "The registration screen did not come.");
        }

        public void Dispose()
        {
            session.Dispose();
            Directory.Delete(dataFolder, true);
        }

        /// <summary>The base shows a new player the starter offer's pop-up (G8); once it is closed, the tutorial's first message.</summary>
        [Fact]
        public void ANewPlayerRegistersAndMeetsTheTutorialInTheBase()
        {
            Register("Bravo Team");

            Assert.True(session.RunUntil(() => session.DescribeScreen().Contains("popup PopupBuyOffer")), session.DescribeScreen());
            Assert.Contains("\"Starter pack\"", session.DescribeScreen());
            Assert.True(session.Tap("PopupBuyOffer/closeButton"));
            Assert.True(session.RunUntil(() => session.DescribeScreen().Contains("\"Welcome to your base, commander! Tap to continue.\"")), session.DescribeScreen());
            Assert.Equal("MilitaryBase", session.SceneName);
            Assert.Contains("screen BaseOverviewScreen", session.DescribeScreen());
            Assert.Equal("Bravo Team", GameContext.Game.Player.Identity.Name);
            Assert.Equal("Bravo Team", session.Server.Players.Single().Name);
        }

        [Fact]
        public void AReturningPlayerLogsInStraightToTheBase()
        {
            Register("Bravo Team");
            Assert.True(session.RunUntil(() => session.SceneName == "MilitaryBase"));
            session.Quit();

            session.Launch();
            var scenes = new HashSet<string>();
            Assert.True(session.RunUntil(() =>
            {
                scenes.Add(session.SceneName);
                return session.SceneName == "MilitaryBase";
            }));

            Assert.DoesNotContain("Registration", scenes);
            Assert.Contains("screen BaseOverviewScreen", session.DescribeScreen());
            Assert.Equal("Bravo Team", GameContext.Game.Player.Identity.Name);
            Assert.Single(session.Server.Players);
        }

        [Fact]
        public void AnEmptyArmyNameIsRefused()
        {
            session.Tap("registerButton");
            session.Wait(0.5f);

            Assert.Contains("\"Name your army\"", session.DescribeScreen());
            Assert.Equal("Registration", session.SceneName);
            Assert.Empty(session.Server.Players);
        }

        private void Register(string armyName)
        {
            Assert.True(session.Tap("nicknameInput"));
            Assert.True(session.Type(armyName));
            Assert.True(session.Tap("registerButton"));
        }
    }
}
