using System;
using System.Linq;
using Dranera.Troopers.Common;
using Xunit;

namespace Troopers.Tests.Campaigns
{
    /// <summary>
    /// The PvE campaigns' jobs as a new player does them, through the screens' buttons from the base's
    /// attack button: the campaigns and missions, the squad, the mission's start and its map, leaving it.
    /// The configuration has a story campaign (two missions), an event and a raid campaign.
    /// </summary>
    public sealed class CampaignsJobsTests
    {
        [Fact]
        public void D1_TheAttackButtonShowsTheCampaignsTheirRewardsAndAStorysMissions()
        {
            using (var player = new NewPlayer())
            {
                player.Tap("attackButton");
                player.RunUntilShown("Manhattan Raid");
                Assert.Contains("\"Operation Jungle\"", player.Screen);
                Assert.Contains("\"Eagle's Nest\"", player.Screen);

                player.Tap("pveEventMissionsPage/rewardButton");
                player.RunUntil(() => player.Screen.Contains("popup PopupPveRewardInfo"), "the event campaign's rewards");
                player.Tap("PopupPveRewardInfo/closeButton");

                player.Tap("pveStoryMissionsPage/CampaignTile_0");
                player.RunUntilShown("Jungle 2");
                Assert.Contains("\"Jungle 1\"", player.Screen);
                Assert.Contains("\"1 energy per step\"", player.Screen);
                Assert.DoesNotContain("\"Eagle's Nest\"", player.Screen);

                player.Tap("MissionTile_0");
                player.RunUntil(() => player.Screen.Contains("screen PvEFightingSquadEditingScreen"), "the squad editing screen");
                Assert.Equal(new CampaignMissionKey("story_1", "story_1_1", Difficulty.Easy), player.Game.Player.PvEProgress.SelectedMissionKey);
            }
        }

        [Fact]
        public void D2_ASoldierDraggedIntoAnEmptiedSquadIsTheSquadOnTheServer()
        {
            using (var player = new NewPlayer())
            {
                OpenSquadEditing(player);
                Assert.Equal(3, player.OnServer.PvESquad.Count);

                player.Tap("PvEFightingSquadEditingScreen/clearButton");
                player.Tap("acceptButton");
                player.RunUntilShown("The squad is empty. Add soldiers first.");
                Assert.Contains("screen PvEFightingSquadEditingScreen", player.Screen);

                Assert.True(player.Session.Drag("0001 Soldier", "SquadSlot0"));
                player.Tap("acceptButton");
                player.RunUntil(() => player.Screen.Contains("screen FightingSquadPreviewScreen"), "the squad's preview");
                int soldierId = player.Game.Player.PvEProgress.FightingSquad.GetFighters().Single().Passport.Id;
                player.RunUntil(() => player.OnServer.PvESquad.Count == 1, "the squad on the server");
                Assert.Equal(soldierId, player.OnServer.PvESquad.Values.Single());
            }
        }

        [Fact]
        public void D3_ThePreviewsAttackButtonStartsTheMissionOnItsMap()
        {
            using (var player = new NewPlayer())
            {
                OpenSquadEditing(player);
                player.Tap("acceptButton");
                player.RunUntil(() => player.Screen.Contains("screen FightingSquadPreviewScreen"), "the squad's preview");
                Assert.Contains("\"/ 40 recommended\"", player.Screen);

                player.Tap("FightingSquadPreviewScreen/attackButton");
                player.RunUntil(() => player.Screen.Contains("screen MissionMapScreen"), "the mission's map");

                // The enemy's figure on the battle point, with its strength.
                player.RunUntilShown("40");
                Assert.Equal("Jungle", player.Session.SceneName);
                Assert.Equal("story_1_1", player.OnServer.CurrentMission.Id);
                Assert.True(player.Game.Player.PvEProgress.CurrentMission.IsMissionStarted);
            }
        }

        [Fact]
        public void D3_AFullyDiscoveredMissionCompletesInstantlyForItsEnergy()
        {
            using (var player = new NewPlayer())
            {
                player.OnServer.GetMissionProgress("story_1", Difficulty.Easy, "story_1_1").IsFullyDiscovered = true;
                player.Session.Quit();
                player.Session.Launch();
                player.RunUntil(() => player.Session.SceneName == "MilitaryBase" && player.Screen.Contains("screen BaseOverviewScreen"), "the base");
                int energy = player.OnServer.GetEnergy(DateTime.UtcNow);
                int cash = player.OnServer.Cash;
                OpenSquadEditing(player);
                player.Tap("acceptButton");
                player.RunUntil(() => player.Screen.Contains("screen FightingSquadPreviewScreen"), "the squad's preview");
                Assert.Contains("\"30/4\"", player.Screen);

                player.Tap("instaButton");
                player.RunUntil(() => player.Screen.Contains("popup PopupMissionCampaignReward"), "the mission's reward");

                Assert.Equal(energy - 4, player.OnServer.GetEnergy(DateTime.UtcNow));
                Assert.Equal(cash + 200, player.OnServer.Cash);
                Assert.Equal(26, player.Game.Player.Energy.Amount);
                Assert.Null(player.OnServer.CurrentMission);
            }
        }

        /// <summary>
        /// The squad is moved and points explored by taps on the map's 3D tiles, which the host's finger
        /// cannot aim at: only the stash's button is run here.
        /// </summary>
        [Fact]
        public void D5_TheMapsStashButtonTellsOfAnEmptyStash()
        {
            using (var player = new NewPlayer())
            {
                StartMission(player);

                player.Tap("stashButton/button");

                player.RunUntilShown("The stash is empty.");
                Assert.DoesNotContain("popup PopupStashInfo", player.Screen);
            }
        }

        [Fact]
        public void D7_LeavingTheMissionEndsItOnTheServerAndReturnsToTheBase()
        {
            using (var player = new NewPlayer())
            {
                StartMission(player);

                player.Tap("leaveMissionButton/leaveMissionButton");
                player.RunUntilShown("Leave the mission? Your progress on it will be lost.");
                player.Tap("redButton");
                player.RunUntil(() => player.Session.SceneName == "MilitaryBase" && player.Screen.Contains("screen BaseOverviewScreen"), "the base");

                Assert.False(player.Game.Player.PvEProgress.CurrentMission.IsMissionStarted);
                player.RunUntil(() => player.OnServer.CurrentMission == null, "the mission's end on the server");
            }
        }

        private static void OpenSquadEditing(NewPlayer player)
        {
            player.Tap("attackButton");
            player.RunUntilShown("Operation Jungle");
            player.Tap("pveStoryMissionsPage/CampaignTile_0");
            player.RunUntilShown("Jungle 1");
            player.Tap("MissionTile_0");
            player.RunUntil(() => player.Screen.Contains("screen PvEFightingSquadEditingScreen"), "the squad editing screen");
        }

        private static void StartMission(NewPlayer player)
        {
            OpenSquadEditing(player);
            player.Tap("acceptButton");
            player.RunUntil(() => player.Screen.Contains("screen FightingSquadPreviewScreen"), "the squad's preview");
            player.Tap("FightingSquadPreviewScreen/attackButton");
            player.RunUntil(() => player.Screen.Contains("screen MissionMapScreen"), "the mission's map");
        }
    }
}
