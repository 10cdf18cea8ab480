using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using UnityEngine.StandIn;
using Xunit;

namespace Troopers.Tests.Arena
{
    /// <summary>
    /// The arena's jobs as a new player runs them from the base overview, through the screens' own
    /// buttons: the arena page of the mission selection, its pass, the squad editor, the opponents,
    /// the fight, the rewards and the leaderboard. The server stand-in's arena_1 costs 1,000 cash,
    /// takes three soldiers of Common to Rare rarity, and the new player has three Common soldiers.
    /// </summary>
    public sealed class ArenaJobsTests
    {
        private const string ArenaConfigurationId = "arena_1";

        /// <summary>A soldier card's rest timer as it counts down ("27m 38s").</summary>
        private const string RestTimer = "\"\\d+m \\d{2}s\"";

        [Fact]
        public void F1_ThePlayerPaysTheArenaPassAndGoesOnToTheArenaSquad()
        {
            using (var player = new NewPlayer())
            {
                OpenArenaPage(player);
                player.RunUntilShown("Training Arena");
                player.Tap("arenaTile/buyPassButton");
                player.RunUntilShown("Buy a pass to enter this arena?");
                player.Tap("PopupPriceConfirmation/yesButton");

                player.RunUntil(() => player.Screen.Contains("screen PvPFightingSquadEditingScreen"), "the arena squad editor");
                Assert.Equal(4000, player.Game.Player.Resources.Cash);
                Assert.True(player.Game.Player.PvPProgress.Arenas.Single().IsEntered);
                player.RunUntil(() => player.OnServer.GetArena(ArenaConfigurationId, DateTime.UtcNow).IsEntered, "the server's entry");
                Assert.Equal(4000, player.OnServer.Cash);
            }
        }

        [Fact]
        public void F2_TheSoldiersDraggedIntoTheSlotsBecomeTheArenaSquad()
        {
            using (var player = new NewPlayer())
            {
                EnterArena(player);
                var soldiers = player.Game.Player.Army.GetSoldiers().Select(soldier => soldier.Passport.Id).ToList();

                // A soldier dragged from a slot back to the reserve, and Clear: an empty squad, which is not accepted.
                Assert.True(player.Session.Drag("0000 Soldier", "squadSlot0"));
                Assert.True(player.Session.Drag("0001 Soldier", "squadSlot1"));
                Assert.True(player.Session.Drag("0000 Soldier", "reserveSoldiersGridLayout"));
                player.Tap("PvPFightingSquadEditingScreen/clearButton");
                player.Tap("PvPFightingSquadEditingScreen/acceptButton");
                player.RunUntilShown("The squad is empty. Add soldiers first.");

                for (int slot = 0; slot < 3; slot++)
                {
                    Assert.True(player.Session.Drag(string.Format("{0:0000} Soldier", slot), "squadSlot" + slot));
                }

                string rating = "\"" + player.Game.Player.Army.GetSoldiers().Sum(soldier => soldier.Rating) + "\"";
                player.RunUntil(() => Shown(player, "PvPFightingSquadEditingScreen").Contains(rating), "the squad's rating");
                player.Tap("PvPFightingSquadEditingScreen/acceptButton");

                player.RunUntil(() => player.Screen.Contains("screen FightingSquadPreviewScreen"), "the arena squad preview");
                var arena = player.Game.Player.PvPProgress.Arenas.Single();
                Assert.Equal(soldiers.OrderBy(id => id), arena.FightingSquad.GetFighters().Select(soldier => soldier.Passport.Id).OrderBy(id => id));
                player.RunUntil(() => player.OnServer.GetArena(ArenaConfigurationId, DateTime.UtcNow).Squad.Count == 3, "the server's squad");
                Assert.Equal(soldiers.OrderBy(id => id), player.OnServer.GetArena(ArenaConfigurationId, DateTime.UtcNow).Squad.Values.OrderBy(id => id));
            }
        }

        /// <summary>
        /// The opponent of the server's first three is shown first; a reroll shows the next one, and once the
        /// three are used up the server finds three new ones, the first of which is shown; its profile shows
        /// its army, and a tap on its first soldier where it stands that soldier's preview.
        /// </summary>
        [Fact]
        public void F3_TheOpponentsAreFoundRerolledAndScoutedOnTheOpponentArmyScreen()
        {
            using (var player = new NewPlayer())
            {
                FindOpponent(player);
                var arena = player.OnServer.GetArena(ArenaConfigurationId, DateTime.UtcNow);
                var found = arena.Opponents;
                Assert.Equal(3, found.Count);
                player.RunUntilShown(found[0].Name);

                player.Tap("rerollButton");
                player.RunUntilShown(found[1].Name);
                player.Tap("rerollButton");
                player.RunUntilShown(found[2].Name);
                player.Tap("rerollButton");

                player.RunUntil(() => !ReferenceEquals(arena.Opponents, found), "the server's new opponents");
                player.RunUntilShown(arena.Opponents[0].Name);
                Assert.Contains("Power", player.Screen);

                player.Tap("opponentProfileButton");
                player.RunUntil(() => Shown(player, "PopupPlayerProfile").Contains("\"" + arena.Opponents[0].Name + "\""), "the opponent's profile");
                Assert.Contains("\"3/90\"", Shown(player, "PopupPlayerProfile"));
                Assert.Equal("MilitaryBase", player.Session.SceneName);

                player.Tap("PopupPlayerProfile/closeButton");
                player.Tap("slotsParent/0");
                player.RunUntil(() => player.Screen.Contains("screen OpponentSoldierPreviewScreen"), "the opponent soldier's preview");
            }
        }

        /// <summary>
        /// The opponent accepted, the battle's setup screen's fight button: the server fights the battle and
        /// the client takes its result at once (the squad rests and becomes a saved preset) and replays it to
        /// its end, whose reward screen leads back to the base. The squad (corporals, on a streak of two
        /// wins) wins, scored alike on both sides with the streak before the win; the replay draws every
        /// soldier's own weapon; nothing throws on the way (the scene changes included). The arena squad editor
        /// with the saved preset (its cards count the rest down) is cancelled and opened again; the preset dragged into
        /// the squad, its rest ended for gold, leaves no card's timer; the preset deleted gives its soldiers back to the reserve.
        /// </summary>
        [Fact]
        public void F4_TheFightIsFoughtItsResultTakenAndItsReplayLeadsBackToTheBase()
        {
            using (var player = new NewPlayer())
            {
                foreach (var soldier in player.OnServer.Soldiers)
                {
                    soldier.Experience = 1000;
                    soldier.Rank = SoldierRank.Corporal;
                }

                var serverArena = player.OnServer.GetArena(ArenaConfigurationId, DateTime.UtcNow);
                serverArena.WinStreak = 2;
                player.Session.Quit();
                player.Session.Launch();
                player.RunUntil(() => player.Session.SceneName == "MilitaryBase" && player.Screen.Contains("screen BaseOverviewScreen"), "the base");
                var errors = new List<string>();
                UnityEngine.Application.LogCallback onLog = (message, stackTrace, type) => errors.Add(message);
                UnityEngine.Application.logMessageReceived += onLog;
                FindOpponent(player);
                string opponent = serverArena.Opponents[0].Name;
                player.Tap("OpponentArmyPreviewScreen/forwardButton");
                player.RunUntil(() => player.Screen.Contains("screen BattleSetupScreen"), "the battle's setup");

                player.Tap("BattleSetupScreen/fightButton");

                player.RunUntil(() => serverArena.BattlesCount == 1, "the server's battle");
                Assert.Equal(1, serverArena.BattlesWon);
                player.RunUntil(() => player.Game.Player.PvPProgress.Arenas.Single().WinStreak == 3, "the client's win");
                Assert.Equal(serverArena.Scores, player.Game.Player.PvPProgress.Arenas.Single().Score);
                player.RunUntil(() => Shown(player, "BattleVisualizationScreen").Contains("\"" + opponent + "\""), "the replay");
                Assert.Contains("\"Bravo Team\"", Shown(player, "BattleVisualizationScreen"));
                var arena = player.Game.Player.PvPProgress.Arenas.Single();
                Assert.True(arena.FightingSquad.IsEmpty);
                Assert.Single(arena.FightingSquad.PresetsManager.GetPresets());
                Assert.All(player.Game.Player.Army.GetSoldiers(), soldier => Assert.True(((IPlayerSoldier)soldier).PvPCooldown.CooldownActive));
                Assert.Equal(serverArena.WinStreak, arena.WinStreak);
                Assert.All(player.OnServer.Soldiers, soldier => Assert.True(soldier.IsOnPvPCooldown(DateTime.UtcNow)));

                player.RunUntil(() => player.Screen.Contains("screen BattleEndRewardScreen"), "the end of the battle", 120f);
                player.Tap("skipViewButton");
                player.Session.Wait(1f);
                if (player.Screen.Contains("skipViewButton"))
                {
                    player.Tap("skipViewButton");
                }

                player.RunUntil(() => player.Session.SceneName == "MilitaryBase" && player.Screen.Contains("screen BaseOverviewScreen"), "the way back to the base");
                UnityEngine.Application.logMessageReceived -= onLog;
                Assert.DoesNotContain(errors, message => message.Contains("Can't create weapon action") || message.Contains("Exception: "));

                player.Tap("attackButton");
                player.RunUntil(() => player.Screen.Contains("screen MissionSelectionScreen"), "the mission selection");
                player.Tap("pvpMissionSelectionPageTab/button");
                player.Tap("arenaTile/arenaButton");
                player.RunUntil(() => player.Screen.Contains("deleteButton"), "the saved preset");
                player.Tap("PvPFightingSquadEditingScreen/cancelButton");
                player.RunUntil(() => player.Screen.Contains("screen MissionSelectionScreen"), "the mission selection again");
                player.Tap("arenaTile/arenaButton");
                player.RunUntil(() => player.Screen.Contains("deleteButton"), "the saved preset again");
                Assert.Matches(RestTimer, Shown(player, "PvPFightingSquadEditingScreen"));

                // The preset dragged into the squad, its rest ended for gold: the cards show no timer, also after Clear.
                Assert.True(player.Session.Drag("0000 Soldier", "squadSlot0"));
                player.Tap("PopupPriceConfirmation/yesButton");
                string rating = "\"" + player.Game.Player.Army.GetSoldiers().Sum(soldier => soldier.Rating) + "\"";
                player.RunUntil(() => player.OnServer.Soldiers.All(soldier => !soldier.IsOnPvPCooldown(DateTime.UtcNow)), "the rests' end on the server");
                player.RunUntil(() => Shown(player, "PvPFightingSquadEditingScreen").Contains(rating), "the squad's rating");
                Assert.DoesNotMatch(RestTimer, Shown(player, "PvPFightingSquadEditingScreen"));
                player.Tap("PvPFightingSquadEditingScreen/clearButton");
                player.RunUntil(() => player.Screen.Contains("deleteButton"), "the preset after Clear");
                Assert.DoesNotMatch(RestTimer, Shown(player, "PvPFightingSquadEditingScreen"));
                player.Tap("deleteButton");

                Assert.Empty(arena.FightingSquad.PresetsManager.GetPresets());
                player.RunUntil(() => Engine.AllObjects.Count(go => go.activeInHierarchy && go.name.EndsWith(" Soldier") && go.transform.parent.name == "reserveSoldiersGridLayout") == 3, "the soldiers in the reserve");
            }
        }

        /// <summary>
        /// The season is over and the player ended first of one: back at the base, the rank reward's pop-up
        /// shows the first bracket's reward (100 gold, a rare medium arena chest), which the player takes.
        /// </summary>
        [Fact]
        public void F5_AtTheSeasonsEndTheBasesPopUpGivesTheRankReward()
        {
            using (var player = new NewPlayer())
            {
                var arena = player.OnServer.GetArena(ArenaConfigurationId, DateTime.UtcNow);
                arena.StartSeason(DateTime.UtcNow - TimeSpan.FromDays(8));
                arena.IsEntered = true;
                arena.Scores = 60;
                arena.CurrentRank = 1;
                arena.TotalRanksCount = 1;
                int gold = player.OnServer.Gold;
                player.Session.Quit();

                player.Session.Launch();
                player.RunUntil(() => player.Screen.Contains("popup PopupArenaReward"), "the arena's rank reward");
                player.RunUntilShown("100");
                player.Tap("PopupArenaReward/finishRewardShowButton");
                player.Tap("PopupArenaReward/closeButton");

                player.RunUntil(() => !player.Screen.Contains("popup PopupArenaReward"), "the pop-up to close");
                Assert.Equal(gold + 100, player.Game.Player.Resources.Gold);
                Assert.Equal(1, player.Game.Player.GetInventoryAccess<Chest>().GetCount(chest => chest.Name == ChestName.PvPMedium && chest.Tier == ChestTier.Rare));
                Assert.False(player.Game.Player.PvPProgress.Arenas.Single().PlayerRank.CanTakeRankReward);
                player.RunUntil(() => player.OnServer.Gold == gold + 100, "the server's reward");
            }
        }

        /// <summary>The ranks button of the arena's card shows the arena's leaderboard: here the one player entered, with its points.</summary>
        [Fact]
        public void F6_TheRanksButtonShowsTheArenasLeaderboard()
        {
            using (var player = new NewPlayer())
            {
                var arena = player.OnServer.GetArena(ArenaConfigurationId, DateTime.UtcNow);
                arena.IsEntered = true;
                arena.Scores = 60;
                OpenArenaPage(player);

                player.Tap("arenaTile/ranksButton");

                player.RunUntil(() => player.Screen.Contains("popup PopupLeaderboards"), "the leaderboard");
                player.RunUntil(() => Shown(player, "PopupLeaderboards").Contains("\"Bravo Team\""), "the player's row");
                Assert.Contains("\"60\"", Shown(player, "PopupLeaderboards"));
            }
        }

        /// <summary>What the pop-up (or else the screen) of that name shows.</summary>
        private static string Shown(NewPlayer player, string popup)
        {
            string screen = player.Screen;
            int start = screen.IndexOf("popup " + popup, StringComparison.Ordinal);
            if (start < 0)
            {
                start = screen.IndexOf("screen " + popup, StringComparison.Ordinal);
            }

            return start < 0 ? string.Empty : screen.Substring(start, screen.IndexOf("buttons:", start, StringComparison.Ordinal) - start);
        }

        /// <summary>The tutorial's first message out of the way, the attack button, then the arena's tab.</summary>
        private static void OpenArenaPage(NewPlayer player)
        {
            player.RunUntil(() => player.Screen.Contains("screenClickButton"), "the tutorial's first message");
            player.Tap("screenClickButton");
            player.Tap("attackButton");
            player.RunUntil(() => player.Screen.Contains("screen MissionSelectionScreen"), "the mission selection");
            player.Tap("pvpMissionSelectionPageTab/button");
        }

        /// <summary>The arena entered, the three soldiers dragged into the squad and the squad accepted: the opponent army screen.</summary>
        private static void FindOpponent(NewPlayer player)
        {
            EnterArena(player);
            for (int slot = 0; slot < 3; slot++)
            {
                Assert.True(player.Session.Drag(string.Format("{0:0000} Soldier", slot), "squadSlot" + slot));
            }

            player.Tap("PvPFightingSquadEditingScreen/acceptButton");
            player.RunUntil(() => player.Screen.Contains("screen FightingSquadPreviewScreen"), "the arena squad preview");
            player.Tap("FightingSquadPreviewScreen/nextButton");
            player.RunUntil(() => player.Screen.Contains("screen OpponentArmyPreviewScreen"), "the opponent army screen");
            var arena = player.OnServer.GetArena(ArenaConfigurationId, DateTime.UtcNow);
            player.RunUntil(() => arena.Opponents != null, "the server's opponents");
            player.RunUntilShown(arena.Opponents[0].Name);
        }

        /// <summary>The arena page, the pass paid: the arena squad editor.</summary>
        private static void EnterArena(NewPlayer player)
        {
            OpenArenaPage(player);
            player.Tap("arenaTile/buyPassButton");
            player.Tap("PopupPriceConfirmation/yesButton");
            player.RunUntil(() => player.Screen.Contains("screen PvPFightingSquadEditingScreen"), "the arena squad editor");
        }
    }
}
