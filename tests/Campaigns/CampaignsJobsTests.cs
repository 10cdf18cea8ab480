/*
 * Drives a new player's game through its screens, by tapping named objects, dragging cards and
 * tapping map tiles, then checks the result twice: in the client's model under player.Game.Player
 * and in the server's state under player.OnServer. Some tests change the server's state directly
 * (mission progress, a soldier's health, an added soldier) and then make the client load it again,
 * through RefreshState or a quit and relaunch, before using the screens. Each test owns its
 * NewPlayer in a using block. ContinueMission is the shared way back onto a started mission's map
 * after such a refresh.
 */
using System;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Troopers.Tests.Campaigns
{
    /// <summary>
    /// The PvE campaigns' jobs as a new player does them, through the screens' buttons from the base's
    /// attack button: the campaigns and missions, the squad, the mission's start, moving and exploring on
    /// its map (the finger on a tile as the map's camera shows it), leaving it. The configuration has a
    /// story campaign (two missions), an event and a raid campaign.
    /// </summary>
    public sealed class CampaignsJobsTests
    {
        /// <summary>
        /// Visits the campaign list, the story rewards popup and its medium tab, the event's locked
        /// medium difficulty and the story's mission list. It ends with the key of the mission that
        /// a tap on the first tile selects.
        /// </summary>
        [Fact]
        public void D1_TheAttackButtonShowsTheCampaignsTheirRewardsAndAStorysMissions()
        {
            using (var player = new NewPlayer())
            {
                player.Tap("attackButton");
                // The raid's title is waited for, so the other two campaign titles can be checked
                // at once on the same screen.
                player.RunUntilShown("Manhattan Raid");
                Assert.Contains("\"Operation Jungle\"", player.Screen);
                Assert.Contains("\"Eagle's Nest\"", player.Screen);

                player.Tap("pveStoryMissionsPage/rewardButton");
                player.RunUntil(() => player.Screen.Contains("popup PopupPveRewardInfo"), "the story campaign's rewards");
                // 2000 is the story reward on the first tab shown, and 4000 is the reward on the
                // medium tab. The second amount is waited for only after that tab's tap.
                player.RunUntilShown("2000");
                player.Tap("PopupPveRewardInfo/MediumTab/button");
                player.RunUntilShown("4000");
                player.Tap("PopupPveRewardInfo/closeButton");

                // The event's missions at each difficulty; the harder ones locked below their level.
                player.Tap("pveEventMissionsPage/CampaignTile_0");
                player.RunUntilShown("Eagle's Nest 1");
                player.Tap("pveEventMissionsPage/MediumTab/button");
                // The new player is below level 3, so the event's medium missions show the lock
                // text instead of tiles.
                player.RunUntilShown("Reach level 3 to unlock these missions.");
                player.Tap("pveEventMissionsPage/backButton");

                player.Tap("pveStoryMissionsPage/CampaignTile_0");
                player.RunUntilShown("Jungle 2");
                Assert.Contains("\"Jungle 1\"", player.Screen);
                Assert.Contains("\"1 energy per step\"", player.Screen);
                // The story's mission list has replaced the campaign list, so the event campaign's
                // name is no longer on screen.
                Assert.DoesNotContain("\"Eagle's Nest\"", player.Screen);

                // Jungle 2 opens once Jungle 1 is completed.
                player.Tap("MissionTile_1");
                // This is a fixed wait rather than RunUntil, because the check is that nothing
                // happens: one second after the tap on the locked Jungle 2 tile, no squad screen
                // has opened.
                player.Session.Wait(1f);
                Assert.DoesNotContain("screen PvEFightingSquadEditingScreen", player.Screen);
                player.Tap("MissionTile_0");
                player.RunUntil(() => player.Screen.Contains("screen PvEFightingSquadEditingScreen"), "the squad editing screen");
                // The first tile selects campaign story_1, mission story_1_1, at easy difficulty.
                Assert.Equal(new CampaignMissionKey("story_1", "story_1_1", Difficulty.Easy), player.Game.Player.PvEProgress.SelectedMissionKey);
            }
        }

        [Fact]
        public void D2_ASoldierDraggedIntoAnEmptiedSquadIsTheSquadOnTheServer()
        {
            using (var player = new NewPlayer())
            {
                player.OpenSquadEditing();
                // The server's squad starts with all three of the new player's soldiers.
                Assert.Equal(3, player.OnServer.PvESquad.Count);
                var ratings = player.Game.Player.Army.GetSoldiers().Select(soldier => soldier.Rating).ToList();
                // The screen shows the squad's rating as the sum of its fighters' ratings, 18 + 11
                // + 10 = 39 for the new player.
                player.RunUntilShown(ratings.Sum().ToString());

                // The strongest soldier dragged from its slot stays in the reserve; Clear then empties the squad.
                Assert.True(player.Session.Drag("0000 Soldier", "reserveSoldiersGridLayout"));
                // Taking the strongest soldier out lowers the total by the highest rating, 39 - 18
                // = 21.
                player.RunUntilShown((ratings.Sum() - ratings.Max()).ToString());
                player.Tap("PvEFightingSquadEditingScreen/clearButton");
                player.Tap("acceptButton");
                // Accept on an empty squad is refused with this message, and the editing screen
                // stays open.
                player.RunUntilShown("The squad is empty. Add soldiers first.");
                Assert.Contains("screen PvEFightingSquadEditingScreen", player.Screen);

                // The soldier's id is read from the client's squad and not assumed, so the check
                // holds whichever soldier the second card shows.
                Assert.True(player.Session.Drag("0001 Soldier", "SquadSlot0"));
                player.Tap("acceptButton");
                player.RunUntil(() => player.Screen.Contains("screen FightingSquadPreviewScreen"), "the squad's preview");
                int soldierId = player.Game.Player.PvEProgress.FightingSquad.GetFighters().Single().Passport.Id;
                // The server takes the squad some time after the screen changes, so its size is
                // waited for before the id is compared.
                player.RunUntil(() => player.OnServer.PvESquad.Count == 1, "the squad on the server");
                Assert.Equal(soldierId, player.OnServer.PvESquad.Values.Single());
            }
        }

        /// <summary>D2: the Rambo's synergy with a common Rocketeer among the fighters adds a tenth to its health, and so to the squad's rating.</summary>
        [Fact]
        public void D2_ASynergyBetweenTwoFightersRaisesTheSquadsRating()
        {
            using (var player = new NewPlayer())
            {
                // The new Rocketeer takes key 0 of the server's squad map, replacing the soldier
                // held there, and the game reloads its state so the client sees the change.
                var rocketeer = player.OnServer.AddSoldier(new SoldierSignature(Rarity.Common, SoldierClass.Rocketeer, SoldierSpecialization.Spec1));
                player.OnServer.PvESquad[0] = rocketeer.Id;
                player.Game.RefreshState();
                player.RunUntil(() => player.Game.Player.Army.GetSoldiers().Count() == 4, "the refreshed army");
                // After the refresh the base shows its welcome prompt, which has to be tapped away
                // before any other button.
                player.RunUntilShown("Welcome to your base, commander! Tap to continue.");
                player.Tap("screenClickButton");

                player.OpenSquadEditing();

                // Rocketeer 15, Sniper 18 and the Rambo's 10 become 11 with its health of 130 raised to 143.
                player.RunUntilShown("44");
                // The Rambo's card shows its raised rating of 11 next to its name, not its base
                // 10.
                Assert.Contains("\"11\" \"Rambo\"", player.Screen);
            }
        }

        [Fact]
        public void D3_ThePreviewsAttackButtonStartsTheMissionOnItsMap()
        {
            using (var player = new NewPlayer())
            {
                player.OpenSquadEditing();
                player.Tap("acceptButton");
                player.RunUntil(() => player.Screen.Contains("screen FightingSquadPreviewScreen"), "the squad's preview");
                // The preview compares the squad's rating with the mission's recommended strength
                // of 35.
                Assert.Contains("\"/ 35 recommended\"", player.Screen);

                player.Tap("FightingSquadPreviewScreen/attackButton");
                player.RunUntil(() => player.Screen.Contains("screen MissionMapScreen"), "the mission's map");

                // The enemy's figure on the battle point, with its strength.
                player.RunUntilShown("35");
                // The mission's map runs in its own scene, and the server and client both record
                // the mission as started.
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
                // The first story mission is marked completed and fully discovered on the server.
                // Quitting and relaunching makes the client load that state at start.
                var progress = player.OnServer.GetMissionProgress("story_1", Difficulty.Easy, "story_1_1");
                progress.IsCompleted = true;
                progress.IsFullyDiscovered = true;
                player.Session.Quit();
                player.Session.Launch();
                player.RunUntil(() => player.Session.SceneName == "MilitaryBase" && player.Screen.Contains("screen BaseOverviewScreen"), "the base");
                // Energy is read for a given moment, so the same clock, DateTime.UtcNow, is used
                // before and after the instant completion.
                int energy = player.OnServer.GetEnergy(DateTime.UtcNow);
                int cash = player.OnServer.Cash;
                player.OpenSquadEditing();
                player.Tap("acceptButton");
                player.RunUntil(() => player.Screen.Contains("screen FightingSquadPreviewScreen"), "the squad's preview");
                // The preview shows the player's energy of 30 against the instant completion's
                // cost of 4.
                Assert.Contains("\"30/4\"", player.Screen);

                player.Tap("instaButton");
                player.RunUntil(() => player.Screen.Contains("popup PopupMissionCampaignReward"), "the mission's reward");

                // Completing instantly costs 4 energy (30 - 4 = 26 on the client) and pays 200
                // cash, and it leaves no mission open on the server.
                Assert.Equal(energy - 4, player.OnServer.GetEnergy(DateTime.UtcNow));
                Assert.Equal(cash + 200, player.OnServer.Cash);
                Assert.Equal(26, player.Game.Player.Energy.Amount);
                Assert.Null(player.OnServer.CurrentMission);
                player.RunUntilShown("200");
                // The popup shows the 200 paid, and no quoted 400 appears.
                Assert.DoesNotContain("\"400\"", player.Screen);

                player.Tap("PopupMissionCampaignReward/closeButton");
                player.RunUntil(() => !player.Screen.Contains("popup PopupMissionCampaignReward"), "the reward taken");
                // Once the reward is taken, the client's cash matches the server's.
                Assert.Equal(player.OnServer.Cash, player.Game.Player.Resources.Cash);
            }
        }

        /// <summary>
        /// The map (start 1 at [0, 1]; reward point 2 at [1, 0], plain point 3 at [1, 2], battle point 4 at
        /// [2, 1], finish 5 at [3, 1]; grass elsewhere) as the map's camera shows it; a double tap on a grass tile zooms the map out, and moves nowhere;
        /// the map, wider than the screen, slides sideways under a drag.
        /// </summary>
        [Fact]
        public void D4_ATapOnAPointMovesTheSquadThereAndATapOffTheWaysIsRefused()
        {
            using (var player = new NewPlayer())
            {
                player.StartMission();
                var mission = player.Game.Player.PvEProgress.CurrentMission;

                // The double tap is tried only once the double-tap controller reports itself
                // enabled. Two taps on the grass tile [0, 0] count as one double tap and lower the
                // zoom below 0.96.
                var zoom = UnityEngine.Object.FindObjectOfType<MissionMapZoomController>();
                player.RunUntil(() => UnityEngine.Object.FindObjectOfType<MissionMapDoubleTapZoomController>().IsEnabled, "the map's free positioning");
                player.TapTile("[0, 0]");
                player.TapTile("[0, 0]");
                player.RunUntil(() => zoom.Zoom < 0.96f, "the double tap's zoom");
                var sliding = UnityEngine.Object.FindObjectOfType<MissionMapSlidingController>();
                // Dragging from the finish tile onto the player's chip slides the map, and its
                // normalized horizontal position passes 0.55.
                Assert.True(player.Session.Drag("[3, 1] tile_path(Clone)", "playerChip"));
                player.RunUntil(() => sliding.PositionNormX > 0.55f, "the map slid sideways");
                // None of the taps or the drag moved the squad: it is still on point 1 on both
                // sides, and no energy was spent.
                Assert.Equal(1, mission.MissionState.CurrentNode);
                Assert.Equal(1, player.OnServer.CurrentMission.CurrentPointId);
                Assert.Equal(30, player.Game.Player.Energy.Amount);

                // Point 2 at [1, 0] is next to the start, so a tap there moves the squad for one
                // energy, 30 - 1 = 29.
                player.TapTile("[1, 0]");
                player.RunUntil(() => player.OnServer.CurrentMission.CurrentPointId == 2, "the move on the server");
                Assert.Equal(2, mission.MissionState.CurrentNode);
                Assert.Equal(29, player.Game.Player.Energy.Amount);
            }
        }

        [Fact]
        public void D5_TheRewardPointsCashGoesToThePlayerAndItsChestShowsInTheStash()
        {
            using (var player = new NewPlayer())
            {
                player.StartMission();
                int cash = player.Game.Player.Resources.Cash;

                // Reaching the reward point pays 100 cash and puts one chest into the mission's
                // stash, which the stash popup shows as x1.
                player.TapTile("[1, 0]");
                player.RunUntil(() => player.Game.Player.Resources.Cash == cash + 100, "the reward point's cash");
                player.Tap("stashButton/button");
                player.RunUntil(() => player.Screen.Contains("popup PopupStashInfo"), "the stash");

                Assert.Contains("\"x1\"", player.Screen);
                var stashed = player.Game.Player.PvEProgress.CurrentMission.Stash.Contents.InventoryItems.Single();
                Assert.True(stashed.ItemIdentity.IsIdentical(new ChestIdentity(ChestName.Free, ChestTier.Common)));
                // The reward point's cash is on the server too.
                Assert.Equal(cash + 100, player.OnServer.Cash);
            }
        }

        /// <summary>
        /// A raid's squad (its editing comes first, emptied) goes with two soldiers; a soldier's card on the
        /// map offers the replacement, whose editing adds the third (the reserve's one soldier, into the
        /// free slot). Healing and reviving need a wounded soldier, which only a battle gives.
        /// </summary>
        [Fact]
        public void D6_ASoldierAddedToARaidsSquadOnItsMapIsInTheMissionsSquadOnTheServer()
        {
            using (var player = new NewPlayer())
            {
                player.Tap("attackButton");
                player.RunUntilShown("Manhattan Raid");
                player.Tap("pveRaidMissionsPage/CampaignTile_0");
                player.RunUntilShown("Manhattan 1");
                player.Tap("pveRaidMissionsPage/MissionTile_0");
                player.RunUntil(() => player.Screen.Contains("screen PvEFightingSquadEditingScreen"), "the squad editing screen");
                // Two cards go into the first two slots. The third soldier stays in the reserve,
                // so the mission starts with two soldiers.
                Assert.True(player.Session.Drag("0000 Soldier", "SquadSlot0"));
                Assert.True(player.Session.Drag("0001 Soldier", "SquadSlot1"));
                player.Tap("acceptButton");
                player.RunUntil(() => player.Screen.Contains("screen FightingSquadPreviewScreen"), "the squad's preview");
                player.Tap("FightingSquadPreviewScreen/attackButton");
                player.RunUntil(() => player.Screen.Contains("screen MissionMapScreen"), "the mission's map");
                Assert.Equal(2, player.OnServer.CurrentMission.Soldiers.Count);

                player.Tap("TrooperActions0/trooperCard");
                // Session.Tap reports whether the tap landed, so wrapping it in RunUntil repeats
                // it until the card's Replace button is there to take it.
                player.RunUntil(() => player.Session.Tap("TrooperActions0/contentTable/battleSetupActionButton"), "the shown Replace button");
                player.RunUntil(() => player.Screen.Contains("screen PvERaidFightingSquadEditingScreen"), "the raid squad's editing");
                // Single requires exactly one active soldier card outside any slot, meaning the
                // reserve holds one soldier. The target is the first active slot that is empty and
                // not locked.
                var reserve = Engine.AllObjects.Single(go => go.activeInHierarchy && go.name.EndsWith(" Soldier", StringComparison.Ordinal)
                    && go.GetComponentInParent<FightingSquadEditingSlotView>() == null);
                var emptySlot = Engine.AllObjects.Select(go => go.GetComponent<FightingSquadEditingSlotView>())
                    .First(slot => slot != null && slot.gameObject.activeInHierarchy && slot.IsEmpty && !slot.IsLocked);
                // The names are prefixed with the editing screen's path, so the drag finds the
                // raid editor's objects.
                Assert.True(player.Session.Drag("PvERaidFightingSquadEditingScreen/" + reserve.name, "PvERaidFightingSquadEditingScreen/" + emptySlot.name));
                player.Tap("PvERaidFightingSquadEditingScreen/acceptButton");

                player.RunUntil(() => player.Screen.Contains("screen MissionMapScreen"), "the mission's map");
                // The server's mission squad now has three soldiers, and so does the client's.
                player.RunUntil(() => player.OnServer.CurrentMission.Soldiers.Count == 3, "the squad on the server");
                var missionSquad = player.Game.Player.PvEProgress.CurrentMission.MissionSquadPreparationController.MissionSquad;
                Assert.Equal(3, missionSquad.MissionFightingSquad.Count);

                // A second edit shows each soldier in its slot, and the squad rearranged is the server's.
                player.Tap("TrooperActions0/trooperCard");
                player.RunUntil(() => player.Session.Tap("TrooperActions0/contentTable/battleSetupActionButton"), "the shown Replace button");
                player.RunUntil(() => player.Screen.Contains("screen PvERaidFightingSquadEditingScreen"), "the raid squad's editing again");
                var squad = player.Game.Player.PvEProgress.FightingSquad;
                // Each mission soldier's FighterIndex points at that same soldier in the client's
                // squad.
                Assert.All(missionSquad.MissionFightingSquad, soldier => Assert.Equal(soldier.Id, squad.GetFighterByIndex(soldier.FighterIndex).Passport.Id));
                // The places are recorded before the drag, so a change can be shown afterwards.
                var places = missionSquad.MissionFightingSquad.ToDictionary(soldier => soldier.Id, soldier => soldier.FighterIndex);
                Assert.True(player.Session.Drag("PvERaidFightingSquadEditingScreen/0000 Soldier", "PvERaidFightingSquadEditingScreen/SquadSlot2"));
                player.Tap("PvERaidFightingSquadEditingScreen/acceptButton");

                player.RunUntil(() => player.Screen.Contains("screen MissionMapScreen"), "the mission's map again");
                // At least one soldier's fighter index changed, and the server's indices are
                // waited for until they all match the client's.
                Assert.Contains(missionSquad.MissionFightingSquad, soldier => places[soldier.Id] != soldier.FighterIndex);
                player.RunUntil(() => player.OnServer.CurrentMission.Soldiers.All(soldier => missionSquad.GetSoldier(soldier.Id).FighterIndex == soldier.FighterIndex), "the squad's places on the server");
            }
        }

        /// <summary>
        /// A soldier fallen on the server (as a battle leaves it) shows fallen once the game refreshes its
        /// state and the campaign's continue button leads back to the map: its card's revive button brings it
        /// back with half its health, whereupon its heal button brings it to full health, each spending one.
        /// </summary>
        [Fact]
        public void D6_AFallenSoldierIsRevivedAndHealedFromItsPanelOnTheMap()
        {
            using (var player = new NewPlayer())
            {
                player.StartMission();
                // The soldier with the highest fighter index is chosen. Its health at the
                // mission's start is taken as its full health before it is set to 0 on the server.
                var fallen = player.OnServer.CurrentMission.Soldiers.OrderByDescending(item => item.FighterIndex).First();
                int maxHealth = fallen.Health;
                fallen.Health = 0;
                // ContinueMission reloads the client's state, so the soldier shows as fallen on
                // the map.
                ContinueMission(player);
                var heals = new ConsumableItemIdentity(ConsumableItemName.Heal);
                var revives = new ConsumableItemIdentity(ConsumableItemName.Revive);
                int healCount = player.OnServer.CountItems(heals);
                int reviveCount = player.OnServer.CountItems(revives);

                player.Tap("TrooperActions0/trooperCard");
                // The same button name is the revive button first and, once the soldier lives, the
                // heal button. Reviving restores half its health by integer division, for example
                // 143 / 2 = 71.
                player.RunUntil(() => player.Session.Tap("TrooperActions0/contentTable/consumableButtonPrefab"), "the shown revive button");
                player.RunUntil(() => fallen.Health == maxHealth / 2, "the soldier revived on the server");
                // The heal button's label is waited for before the second tap, so that tap lands
                // on the heal and not a stale revive.
                player.RunUntilShown("First aid kit");
                player.RunUntil(() => player.Session.Tap("TrooperActions0/contentTable/consumableButtonPrefab"), "the shown heal button");
                player.RunUntil(() => fallen.Health == maxHealth, "the soldier healed on the server");

                var soldier = player.Game.Player.PvEProgress.CurrentMission.MissionSquadPreparationController.MissionSquad.GetSoldier(fallen.Id);
                Assert.Equal(maxHealth, soldier.Health);
                // At full health the heal offer is gone from the soldier's panel.
                Assert.DoesNotContain("\"First aid kit\"", player.Screen);
                // Both the server and the client each hold one heal and one revive fewer than
                // before.
                Assert.Equal(healCount - 1, player.OnServer.CountItems(heals));
                Assert.Equal(reviveCount - 1, player.OnServer.CountItems(revives));
                var consumables = player.Game.Player.GetInventoryAccess<ConsumableItem>();
                Assert.Equal(healCount - 1, consumables.GetCount(item => item.Name == ConsumableItemName.Heal));
                Assert.Equal(reviveCount - 1, consumables.GetCount(item => item.Name == ConsumableItemName.Revive));
            }
        }

        /// <summary>
        /// E1, G7: a soldier wounded on the server (as a battle leaves it) at the battle point's set-up screen: its
        /// menu's heal button heals it on the server for one first aid kit, and with the menu open the air strike is aimed.
        /// </summary>
        [Fact]
        public void E1_AWoundedSoldierIsHealedFromItsMenuOnTheBattleSetupScreen()
        {
            using (var player = new NewPlayer())
            {
                player.StartMission();
                var wounded = player.OnServer.CurrentMission.Soldiers.Single(soldier => soldier.Id == 1);
                int maxHealth = wounded.Health;
                // Halving the server-side health of soldier 1 wounds it. ContinueMission then
                // shows the wound on the client.
                wounded.Health /= 2;
                ContinueMission(player);
                // [2, 1] is the battle point, and exploring it opens the battle's set-up screen.
                player.TapTile("[2, 1]");
                player.RunUntil(() => player.Screen.Contains("screen BattleSetupScreen"), "the battle's set-up");
                var heals = new ConsumableItemIdentity(ConsumableItemName.Heal);
                int healCount = player.OnServer.CountItems(heals);

                // Tapping the own soldier opens its menu, whose consumable button heals it for one
                // first aid kit.
                player.Tap("Attacker_Soldier#1");
                player.RunUntilShown("First aid kit");
                player.RunUntil(() => player.Session.Tap("consumableActionsView/contentTable/consumableButtonPrefab"), "the shown heal button");
                player.RunUntil(() => wounded.Health == maxHealth, "the soldier healed on the server");
                Assert.Equal(healCount - 1, player.OnServer.CountItems(heals));
                // The air strike is aimed while the soldier's menu is still open, and the client
                // records defender 1 as its target.
                player.Tap("BattleSetupScreen/airStrikeButton");
                player.Tap("Defender_Soldier#1");

                var location = (BattleLocation)player.Game.CurrentLocation;
                Assert.Equal(new SoldierIdentity(1, Camp.Defender), location.BattleFlowController.BattleSquadPreparationController.AirStrikeTarget);
            }
        }

        [Fact]
        public void D7_LeavingTheMissionEndsItOnTheServerAndReturnsToTheBase()
        {
            using (var player = new NewPlayer())
            {
                player.StartMission();

                // Leaving needs a confirmation with the red button. It returns the player to the
                // base scene.
                player.Tap("leaveMissionButton/leaveMissionButton");
                player.RunUntilShown("Leave the mission? Your progress on it will be lost.");
                player.Tap("redButton");
                player.RunUntil(() => player.Session.SceneName == "MilitaryBase" && player.Screen.Contains("screen BaseOverviewScreen"), "the base");

                // The client's mission is no longer started at once, while the server's end of the
                // mission is waited for.
                Assert.False(player.Game.Player.PvEProgress.CurrentMission.IsMissionStarted);
                player.RunUntil(() => player.OnServer.CurrentMission == null, "the mission's end on the server");
            }
        }

        /// <summary>The game refreshes its state (back to the base), and the campaign's continue button leads back to the map.</summary>
        private static void ContinueMission(NewPlayer player)
        {
            // RefreshState returns the game to the base, where the welcome prompt has to be tapped
            // away first.
            player.Game.RefreshState();
            player.RunUntilShown("Welcome to your base, commander! Tap to continue.");
            player.Tap("screenClickButton");
            player.Tap("attackButton");
            player.RunUntilShown("Operation Jungle");
            // The story campaign tile's continue button reopens the mission already under way, so
            // the test waits for the Jungle scene with its map screen.
            player.Tap("pveStoryMissionsPage/CampaignTile_0/continueButton");
            player.RunUntil(() => player.Session.SceneName == "Jungle" && player.Screen.Contains("screen MissionMapScreen"), "the mission's map again");
        }
    }
}
