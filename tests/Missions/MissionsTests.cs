/*
 * Tests that drive a new player's campaign mission and arena rank through the client's game
 * objects, then check that the client and the session's server record agree. xUnit builds a fresh
 * instance for each fact, so each test gets its own registered player from the field initializer,
 * and Dispose tears it down. StartMission selects and starts the easy story mission and waits for
 * the client to report it started. Server updates arrive over later frames, so every wait goes
 * through RunFramesUntil. That helper steps the session and fails the test after ten seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;
using Troopers.Host;
using Xunit;

namespace Troopers.Tests.Missions
{
    /// <summary>
    /// The rules of missions and the arena, through the game as the host starts it, against the game
    /// server stand-in: a new player, registered on the registration screen, with three soldiers in
    /// the PvE squad, and the server's mission map (start 1; reward point 2 and plain point 3 next to
    /// it; battle point 4 after both; finish 5).
    /// </summary>
    public sealed class MissionsTests : IDisposable
    {
        /// <summary>
        /// Campaign and mission ids on the server's PvE configuration. The energy cost per step is
        /// read for this campaign at Easy difficulty.
        /// </summary>
        private const string CampaignId = "story_1";
        private const string MissionId = "story_1_1";
        /// <summary>
        /// Arena id passed to the server's player record to get or create that arena's state.
        /// </summary>
        private const string ArenaConfigurationId = "arena_1";
        /// <summary>
        /// Map node id of the finish. The route tests aim at it so that the path has to cross
        /// points 2 and 4.
        /// </summary>
        private const int FinishPoint = 5;

        /// <summary>
        /// Its constructor registers under this army name, so the player already exists and is on
        /// the base by the time the test class constructor runs.
        /// </summary>
        private readonly NewPlayer player = new NewPlayer("Map Testers");
        private readonly GameSession session;
        private readonly Game game;

        public MissionsTests()
        {
            session = player.Session;
            game = player.Game;
        }

        public void Dispose()
        {
            player.Dispose();
        }

        [Fact]
        public void ARouteCostsTheEnergyOfEachNewPointAndStopsAtTheBattlePoint()
        {
            Mission mission = StartMission();
            int energyPerStep = new GameConfigProvider().PvEConfiguration.GetCampaignEnergyPerStepRequired(CampaignId, Difficulty.Easy);
            int energy = game.Player.Energy.Amount;
            var explorations = new List<ExplorationEventArgs>();
            mission.NodeExplored += explorations.Add;

            // The shortest way to the finish runs through the reward point and the battle point.
            NodeExplorationConsequence consequence = mission.StartExploration(FinishPoint);
            mission.ExploreNextRouteNode();
            mission.ExploreNextRouteNode();
            // Exploration results arrive as NodeExplored events over later frames, so the checks
            // wait for both.
            RunFramesUntil(() => explorations.Count == 2);

            Assert.Equal(NodeExplorationConsequenceSummary.CanExploreNextNode, consequence.Summary);
            // Point 2 is the reward point, the first step on the route.
            Assert.Equal(2, consequence.NextNode);
            Assert.IsType<SuccessfulExplorationData>(explorations[0].ExplorationData);
            Assert.IsType<BattleExplorationData>(explorations[1].ExplorationData);
            // The battle at point 4 halts the route there, so the finish stays unexplored.
            Assert.Equal(4, mission.MissionState.CurrentNode);
            Assert.DoesNotContain(FinishPoint, mission.MissionState.ExploredNodes);
            // Two new points explored (2 and 4) cost two steps. For example, 30 energy at 5 per
            // step leaves 20.
            Assert.Equal(energy - 2 * energyPerStep, game.Player.Energy.Amount);
            // The server moves its own current point asynchronously, so this waits for it to reach
            // 4 too.
            RunFramesUntil(() => session.Server.Players.Single().CurrentMission.CurrentPointId == 4);
        }

        [Fact]
        public void ARouteStopsWhereTheEnergyRunsOut()
        {
            Mission mission = StartMission();
            int energyPerStep = new GameConfigProvider().PvEConfiguration.GetCampaignEnergyPerStepRequired(CampaignId, Difficulty.Easy);
            // Removes all but one step's energy. For example, 30 with a step of 5 removes 25 and
            // leaves 5, enough for point 2 only.
            game.Player.Energy.RemoveEnergy(game.Player.Energy.Amount - energyPerStep);
            var explorations = new List<ExplorationEventArgs>();
            mission.NodeExplored += explorations.Add;

            mission.StartExploration(FinishPoint);
            mission.ExploreNextRouteNode();

            // The single exploration event carries OutOfEnergy. The player stays on point 2 with 0
            // energy.
            Assert.Equal(NodeExplorationConsequenceSummary.OutOfEnergy, explorations.Single().Consequence.Summary);
            Assert.Equal(2, mission.MissionState.CurrentNode);
            Assert.Equal(0, game.Player.Energy.Amount);
        }

        /// <summary>
        /// The reward point gives cash, experience, a heal and a chest: the chest waits in the
        /// mission's stash, the rest goes to the player at once, and only once.
        /// </summary>
        [Fact]
        public void AnExploredPointsRewardGoesToTheResourcesAndInventoryAndTheChestToTheStash()
        {
            Mission mission = StartMission();
            var explorations = new List<ExplorationEventArgs>();
            mission.NodeExplored += explorations.Add;
            int cash = game.Player.Resources.Cash;
            int heals = CountHeals();

            mission.StartExploration(2);
            mission.ExploreNextRouteNode();
            var reward = ((SuccessfulExplorationData)explorations.Single().ExplorationData).MissionRewardsContainer.NodeExplorationReward;
            // Applied twice on purpose. The asserts below expect cash +100 and heals +1 exactly
            // once.
            reward.ApplyReward();
            reward.ApplyReward();

            Assert.Equal(cash + 100, game.Player.Resources.Cash);
            Assert.Equal(heals + 1, CountHeals());
            // No free chest reaches the inventory; it sits in the mission stash as one common-tier
            // item.
            Assert.Equal(0, game.Player.GetInventoryAccess<Chest>().GetCount(chest => chest.Name == ChestName.Free));
            var stashed = mission.Stash.Contents.InventoryItems.Single();
            Assert.True(stashed.ItemIdentity.IsIdentical(new ChestIdentity(ChestName.Free, ChestTier.Common)));
            Assert.Equal(1, stashed.ItemsCount);
        }

        /// <summary>
        /// After a season in which the player ended first of one, the absolute brackets are 1..1 (the
        /// player's) and 2..3, the relative ones 1..50 and 51..100 percent; the player takes the first
        /// bracket's reward once.
        /// </summary>
        [Fact]
        public void ARankedPlayerTakesTheRewardOfTheBracketOfTheRankOnce()
        {
            // Sets the arena state on the server record directly. It starts a season eight days
            // before now and ranks the player 1 of 1 with 60 scores.
            var arenaState = session.Server.Players.Single().GetArena(ArenaConfigurationId, DateTime.UtcNow);
            arenaState.StartSeason(DateTime.UtcNow - TimeSpan.FromDays(8));
            arenaState.IsEntered = true;
            arenaState.Scores = 60;
            arenaState.CurrentRank = 1;
            arenaState.TotalRanksCount = 1;
            // Pulls the edited server state into the client before the rank is read.
            SynchronizeArenas();
            IPlayerArenaRank rank = game.Player.PvPProgress.Arenas.Single().PlayerRank;
            int gold = game.Player.Resources.Gold;

            Assert.Equal(new[] { "1-1 player", "2-3" }, rank.AllAbsoluteRankRanges.Select(Describe));
            Assert.Equal(new[] { "1-50", "51-100" }, rank.AllRelativeRankRanges.Select(Describe));
            // The reward can be taken before collection and not after. Collecting adds 100 gold
            // and one rare PvPMedium chest.
            Assert.True(rank.CanTakeRankReward);
            ApplicableReward reward = rank.CollectRankReward();
            reward.Apply();

            Assert.False(rank.CanTakeRankReward);
            Assert.Equal(gold + 100, game.Player.Resources.Gold);
            Assert.Equal(1, game.Player.GetInventoryAccess<Chest>().GetCount(chest => chest.Name == ChestName.PvPMedium && chest.Tier == ChestTier.Rare));
            // The server applies the collection too: its arena scores go back to 0 and its gold
            // matches the client's.
            RunFramesUntil(() => arenaState.Scores == 0 && session.Server.Players.Single().Gold == gold + 100);
        }

        private Mission StartMission()
        {
            var progress = game.Player.PvEProgress;
            var started = false;
            // Subscribed before StartMission so that the event cannot fire unseen.
            progress.MissionStarted += () => started = true;
            // Selecting must come before StartMission, which starts the selected key.
            progress.SelectMission(new CampaignMissionKey(CampaignId, MissionId, Difficulty.Easy));
            progress.StartMission();
            RunFramesUntil(() => started);
            // CurrentMission is read only after the started event, once it is set.
            return progress.CurrentMission;
        }

        private void SynchronizeArenas()
        {
            var synchronized = false;
            // Asks the server for the arenas. On success the reply updates the client's PvP
            // progress before the flag ends the wait.
            var operation = game.ComponentContainer.GetComponent<IArenaComponent>().SynchronizeArenas();
            operation.Succeeded += e =>
            {
                game.Player.PvPProgress.Update(e.PvPProgressData);
                synchronized = true;
            };
            // Sent only after the handler is attached.
            operation.Send();
            RunFramesUntil(() => synchronized);
        }

        private int CountHeals()
        {
            return game.Player.GetInventoryAccess<ConsumableItem>().GetCount(item => item.Name == ConsumableItemName.Heal);
        }

        private static string Describe(ArenaRankRange range)
        {
            // For example, a range 1..1 marked as the player's gives "1-1 player", and 51..100
            // gives "51-100".
            return string.Format("{0}-{1}{2}", range.MinRank, range.MaxRank, range.IsPlayerRange ? " player" : string.Empty);
        }

        private void RunFramesUntil(Func<bool> condition)
        {
            // RunUntil returns false when the condition does not hold within 10 seconds. That
            // turns into a failed assertion with this message.
            Assert.True(session.RunUntil(condition, 10f), "The game did not get there in time.");
        }
    }
}
