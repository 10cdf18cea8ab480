using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using UnityEngine.StandIn;
using Xunit;

namespace Troopers.Tests.Battles
{
    /// <summary>
    /// The battle jobs as a new player plays them, through the battle scene's screens against the
    /// server stand-in: a wave prepared on the setup screen (targets, air strike), the server's log
    /// replayed to its end, and a mission's battle of two waves with its reward.
    /// </summary>
    public sealed class BattlesJobsTests
    {
        /// <summary>The battle point of the server's mission map (start 1, points 2 and 3, battle 4, finish 5).</summary>
        private const int BattlePoint = 4;

        /// <summary>The campaign page whose first mission's battle has one wave (the story's), and two (the event's).</summary>
        private const string OneWaveMission = "pveStoryMissionsPage";
        private const string TwoWavesMission = "pveEventMissionsPage";

        /// <summary>
        /// E1: an own soldier then an enemy sets that soldier's target; the air strike button then an
        /// enemy aims the air strike; the fight button sends both, and the server's battle log carries
        /// them out (the strike on its target, the soldier's shots at the chosen enemy).
        /// </summary>
        [Fact]
        public void TargetsAndTheAirStrikeSetOnTheSetupScreenAreFoughtByTheServer()
        {
            using (var player = new NewPlayer())
            {
                var location = EnterBattle(player, OneWaveMission);
                var attacker = new SoldierIdentity(ShownSoldiers(Camp.Attacker).First(), Camp.Attacker);
                player.RunUntilShown("Air strike");

                player.Tap("Attacker_Soldier#" + attacker.Id);
                player.Tap("Defender_Soldier#2");
                player.Tap("BattleSetupScreen/airStrikeButton");
                player.Tap("Defender_Soldier#1");
                player.Tap("fightButton");
                player.RunUntil(() => location.Battle.CurrentSimulationInfo != null, "the server's battle log");

                var logs = location.Battle.CurrentSimulationInfo.ActionLogs.ToList();
                var strike = logs.Single(log => log.ActionName == ActionName.AirStrike);
                Assert.Equal(new SoldierIdentity(1, Camp.Defender), strike.Parameters.GetParameter<SoldierIdentity>(LogKey.Target));
                Assert.Equal(Camp.Attacker, strike.SoldierId.Camp);
                var firstShot = logs.First(log => log.ActionName == ActionName.WeaponAttack && log.SoldierId == attacker);
                Assert.Equal(new SoldierIdentity(2, Camp.Defender), firstShot.Parameters.GetParameter<SoldierIdentity>(LogKey.Target));
                Assert.Equal(0, player.OnServer.CountItems(new ConsumableItemIdentity(ConsumableItemName.AirStrike)));
                Assert.Equal(0, player.Game.Player.GetInventoryAccess<ConsumableItem>().GetCount(item => item.Name == ConsumableItemName.AirStrike));
            }
        }

        /// <summary>
        /// E2: the server's log replayed on the visualization screen to its end (the screen offers no
        /// skip): each soldier's view ends with the health that the log leaves it, the fallen ones off
        /// the grid, and the end-of-battle screen follows. Then D5: the mission's finish pays the same
        /// rewards on the client and on the server.
        /// </summary>
        [Fact]
        public void TheServersLogIsReplayedToTheEndOfTheBattleAndTheFinishPaysAsOnTheServer()
        {
            using (var player = new NewPlayer())
            {
                var location = EnterBattle(player, OneWaveMission);
                player.RunUntil(() => player.Screen.Contains("\"Air strike\""), "the battle setup screen");

                player.Tap("fightButton");
                player.RunUntil(() => player.Screen.Contains("screen BattleVisualizationScreen"), "the battle's replay");
                player.RunUntil(() => player.Screen.Contains("screen BattleEndRewardScreen"), "the end of the battle", 90f);

                var wave = location.Battle.CurrentSimulationInfo.BattleWaveInfo;
                var grid = Grid.Instance;
                foreach (var soldier in wave.Squads.SelectMany(squad => squad.Soldiers))
                {
                    var shown = location.Battle.GetSquad(soldier.Camp).Soldiers.Single(item => item.Identity == soldier.Identity);
                    Assert.Equal(soldier.Health, shown.LifeMeasurements.HealthRecords.Health);
                    Assert.Equal(soldier.Health > 0, grid.GetAliveSoldier(soldier.Identity) != null);
                }

                Assert.Equal(BattleWaveResult.Win, wave.AttackerSquad.BattleWaveResult);
                Assert.Empty(grid.GetAliveSoldiers(view => view.Identity.Camp == Camp.Defender));

                // D5: on to the finish; every point is then discovered (point 3 never explored), and its
                // reward is the same on the client and on the server.
                player.Tap("skipViewButton");
                player.Session.Wait(1f);
                player.Tap("skipViewButton");
                player.RunUntil(() => player.Screen.Contains("screen MissionMapScreen"), "the mission map");
                player.Session.Wait(3f);
                player.TapTile("[3, 1]");
                player.RunUntilShown("Mission explored");
                player.Tap("PopupMissionCampaignReward/closeButton");
                player.RunUntil(() => !player.Screen.Contains("popup PopupMissionCampaignReward"), "the reward taken");
                Assert.Equal(player.OnServer.Cash, player.Game.Player.Resources.Cash);
                Assert.Equal(player.OnServer.Gold, player.Game.Player.Resources.Gold);
                Assert.Equal(player.OnServer.Experience, player.Game.Player.Stats.TotalExperience);
            }
        }

        /// <summary>
        /// E3: a battle point of two waves: the first wave's replay leads back to the setup screen for
        /// the second; after the second the end-of-battle screen shows the battle's reward, which the
        /// mission map is left to collect from the explored point, and its skip button (a
        /// tap ends the reward's animation, the next one closes it) leads back to the mission map with
        /// the point explored.
        /// </summary>
        [Fact]
        public void AMultiWaveBattleIsFoughtWaveByWaveAndEndsWithItsReward()
        {
            using (var player = new NewPlayer())
            {
                var location = EnterBattle(player, TwoWavesMission);
                player.RunUntil(() => player.Screen.Contains("screen BattleSetupScreen"), "the first wave's setup");

                player.Tap("fightButton");
                player.RunUntil(() => location.Battle != null && location.Battle.CurrentWaveIndex == 2 && player.Screen.Contains("screen BattleSetupScreen"), "the second wave's setup", 90f);
                Assert.Equal(1, player.OnServer.CurrentMission.Battle.WaveIndex);
                player.Tap("fightButton");
                player.RunUntil(() => player.Screen.Contains("screen BattleEndRewardScreen"), "the end of the battle", 90f);

                var reward = location.Battle.Result.Reward.Reward;
                Assert.True(reward.Cash > 0);
                player.RunUntilShown(reward.Cash.ToString());
                player.Tap("skipViewButton");
                player.Session.Wait(1f);
                player.Tap("skipViewButton");
                player.RunUntil(() => player.Screen.Contains("screen MissionMapScreen"), "the mission map");

                Assert.Contains(BattlePoint, player.OnServer.CurrentMission.ExploredPoints);
                Assert.Null(player.OnServer.CurrentMission.Battle);
                var collected = (SuccessfulExplorationData)player.Game.Player.PvEProgress.CurrentMission.MissionState.CurrentPointExplorationData;
                Assert.Equal(reward.Cash, collected.MissionRewardsContainer.NodeExplorationReward.GetMissionReward().Cash);
            }
        }

        /// <summary>
        /// G7: the air strike spent in the first wave shows its refill's price on the second wave's setup
        /// screen; bought there for its gold, it is called again.
        /// </summary>
        [Fact]
        public void AnAirStrikeSpentInTheFirstWaveIsBoughtAgainForGoldOnTheSecond()
        {
            using (var player = new NewPlayer())
            {
                var location = EnterBattle(player, TwoWavesMission);
                player.RunUntilShown("Air strike");
                player.Tap("BattleSetupScreen/airStrikeButton");
                player.Tap("Defender_Soldier#1");
                player.Tap("fightButton");
                player.RunUntil(() => location.Battle != null && location.Battle.CurrentWaveIndex == 2 && player.Screen.Contains("screen BattleSetupScreen"), "the second wave's setup", 90f);
                int gold = player.Game.Player.Resources.Gold;

                player.Tap("BattleSetupScreen/airStrikeButton");
                player.Tap("PopupPriceConfirmation/yesButton");

                player.RunUntil(() => player.OnServer.Gold == gold - 10, "the refill bought on the server");
                Assert.Equal(gold - 10, player.Game.Player.Resources.Gold);
                Assert.Equal(1, player.Game.Player.GetInventoryAccess<ConsumableItem>().GetCount(item => item.Name == ConsumableItemName.AirStrike));
            }
        }

        /// <summary>
        /// E4: the debug battle scene (opened by the build info's debug button) runs the wave of the
        /// configuration file typed into its inputs, with their seed: the server stand-in fights it,
        /// and after the battle scene's fight button the log is replayed to its end.
        /// </summary>
        [Fact]
        public void TheDebugBattleRunnerReplaysTheServersFightOfAWaveFile()
        {
            using (var player = new NewPlayer())
            {
                string file = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "wave.json");
                System.IO.File.WriteAllText(file, new TroopersSerializer().Serialize(DebugWave()));
                player.Tap("Battle debug scene");
                player.RunUntil(() => player.Session.SceneName == Scene.DebugBattle.ToString(), "the debug battle scene");

                player.Tap("configPathInput");
                Assert.True(player.Session.Type(file));
                player.Tap("seedInput");
                Assert.True(player.Session.Type("7"));
                player.Tap("runButton");
                player.RunUntil(() => player.Game.CurrentLocation is SingleWaveBattleLocation && player.Screen.Contains("screen BattleSetupScreen"), "the debug battle's setup");
                var battle = ((SingleWaveBattleLocation)player.Game.CurrentLocation).Battle;
                player.Tap("fightButton");
                player.RunUntil(() => battle.CurrentSimulationInfo != null && !Singleton<BattleVisualizer>.Instance.IsBattleVisualizingInProgress, "the end of the replay", 90f);

                var simulation = battle.CurrentSimulationInfo;
                Assert.Equal(7, simulation.Seed);
                foreach (var soldier in simulation.BattleWaveInfo.Squads.SelectMany(squad => squad.Soldiers))
                {
                    Assert.Equal(soldier.Health > 0, Grid.Instance.GetAliveSoldier(soldier.Identity) != null);
                }
            }
        }

        /// <summary>Two riflemen against one gunner, placed.</summary>
        private static BattleWaveInfo DebugWave()
        {
            var wave = new BattleWaveInfo(0);
            wave.PlaceSquad(new SquadInfo(Camp.Attacker, 6), new[] { DebugSoldier(Camp.Attacker, 1, SkillName.AssaultAK47), DebugSoldier(Camp.Attacker, 2, SkillName.AssaultAK47) });
            wave.PlaceSquad(new SquadInfo(Camp.Defender, 6), new[] { DebugSoldier(Camp.Defender, 1, SkillName.MachineMinigun) });
            return wave;
        }

        private static SoldierInfo DebugSoldier(Camp camp, int id, SkillName weapon)
        {
            var soldier = new SoldierInfo(new SoldierIdentity(id, camp), new SoldierSignature(Rarity.Common, SoldierClass.Commando, SoldierSpecialization.Spec1), 60, id - 1)
            {
                MaxHealth = 60,
                Attack = 20,
                Defense = 5,
                Speed = 10,
            };
            soldier.AddSkills(new[] { new SoldierSkillData { Name = weapon, Level = 1 } });
            return soldier;
        }

        /// <summary>
        /// A mission's battle as the player reaches it: the campaign page's first mission started through its
        /// screens, and on its map the battle point's tile, whose exploration starts the battle.
        /// </summary>
        private static MissionBattleLocation EnterBattle(NewPlayer player, string campaignPage)
        {
            player.StartMission(campaignPage);
            player.TapTile("[2, 1]");
            player.RunUntil(() => player.Screen.Contains("screen BattleSetupScreen"), "the battle setup screen", 60f);
            return (MissionBattleLocation)player.Game.CurrentLocation;
        }

        /// <summary>The ids of a camp's soldiers on the battlefield.</summary>
        private static IEnumerable<int> ShownSoldiers(Camp camp)
        {
            string prefix = camp + "_Soldier#";
            return Engine.AllObjects.Where(go => go.activeInHierarchy && go.name.StartsWith(prefix)).Select(go => int.Parse(go.name.Substring(prefix.Length)));
        }
    }
}
