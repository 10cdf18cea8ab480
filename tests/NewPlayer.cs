using System;
using System.IO;
using System.Linq;
using Dranera.Unity.Common.Core;
using GameServer;
using Troopers.Host;
using UnityEngine.StandIn;
using Xunit;

namespace Troopers.Tests
{
    /// <summary>
    /// A new player as the start brings one in: the host's scenes on the engine stand-in against the
    /// server stand-in in-process, its own persistent data folder, the army name typed on the
    /// registration screen, the base overview screen shown and the starter offer's pop-up that it shows
    /// a new player closed (or its other button tapped). The jobs' tests go on from there with the player's fingers.
    /// </summary>
    public sealed class NewPlayer : IDisposable
    {
        private readonly string dataFolder = Path.Combine(Path.GetTempPath(), "troopers-player-" + Guid.NewGuid().ToString("N"));

        public NewPlayer(string armyName = "Bravo Team", string starterOfferButton = "closeButton")
        {
            Session = new GameSession(dataFolder);
            Session.StartServer();
            Session.Launch();
            RunUntil(() => Session.SceneName == "Registration", "the registration screen");
            Tap("nicknameInput");
            Assert.True(Session.Type(armyName));
            Tap("registerButton");
            RunUntil(() => Session.SceneName == "MilitaryBase" && Screen.Contains("screen BaseOverviewScreen"), "the base overview screen");
            RunUntil(() => Screen.Contains("popup PopupBuyOffer") && Screen.Contains("\"Starter pack\""), "the starter offer's pop-up");
            Tap("PopupBuyOffer/" + starterOfferButton);
        }

        public GameSession Session { get; private set; }

        public Game Game
        {
            get { return GameContext.Game; }
        }

        /// <summary>The player as the server stand-in keeps it.</summary>
        public PlayerState OnServer
        {
            get { return Session.Server.Players.Single(); }
        }

        /// <summary>What the active screens and pop-ups show.</summary>
        public string Screen
        {
            get { return Session.DescribeScreen(); }
        }

        public void Tap(string objectName)
        {
            Assert.True(Session.Tap(objectName), "Could not tap " + objectName + Environment.NewLine + Screen);
        }

        /// <summary>
        /// The base's attack button, then the first campaign of the mission selection's page (the story's
        /// by default, or "pveEventMissionsPage") and its first mission: the squad editing screen.
        /// </summary>
        public void OpenSquadEditing(string campaignPage = "pveStoryMissionsPage")
        {
            Tap("attackButton");
            RunUntil(() => Session.Tap(campaignPage + "/CampaignTile_0"), "the campaign's tile");
            RunUntil(() => Session.Tap(campaignPage + "/MissionTile_0"), "the mission's tile");
            RunUntil(() => Screen.Contains("screen PvEFightingSquadEditingScreen"), "the squad editing screen");
        }

        /// <summary>The squad editing screen's squad accepted and its preview's attack button: the mission's map.</summary>
        public void StartMission(string campaignPage = "pveStoryMissionsPage")
        {
            OpenSquadEditing(campaignPage);
            Tap("acceptButton");
            RunUntil(() => Screen.Contains("screen FightingSquadPreviewScreen"), "the squad's preview");
            Tap("FightingSquadPreviewScreen/attackButton");
            RunUntil(() => Screen.Contains("screen MissionMapScreen"), "the mission's map");
        }

        /// <summary>The finger on the mission map's tile at the grid position, "[x, y]" (the tile is named after it).</summary>
        public void TapTile(string position)
        {
            Tap(Engine.AllObjects.Single(go => go.name.StartsWith(position + " ", StringComparison.Ordinal)).name);
        }

        public void RunUntil(Func<bool> condition, string what, float timeoutSeconds = 20f)
        {
            Assert.True(Session.RunUntil(condition, timeoutSeconds), "Waited in vain for " + what + Environment.NewLine + Screen);
        }

        /// <summary>Runs frames until the text shows in a visible label.</summary>
        public void RunUntilShown(string text)
        {
            RunUntil(() => Screen.Contains("\"" + text + "\""), "\"" + text + "\"");
        }

        /// <summary>What the game logs while the action runs.</summary>
        public string Logged(Action action)
        {
            TextWriter previous = Engine.LogWriter;
            var log = new StringWriter();
            Engine.LogWriter = log;
            try
            {
                action();
            }
            finally
            {
                Engine.LogWriter = previous;
            }

            return log.ToString();
        }

        public void Dispose()
        {
            Session.Dispose();
            ServerTime.UpdateServerDeltaTime(DateTime.UtcNow, TimeSpan.Zero);
            Directory.Delete(dataFolder, true);
        }
    }
}
