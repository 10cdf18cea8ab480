using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Troopers.Tests.BattleReplay
{
    /// <summary>
    /// E2: the rules the battle replay rests on: the server's log turned into the battle's actions
    /// in order, parallel actions kept apart from dependent ones, and a soldier's health and buffs
    /// as the log's damage, heal and buff entries change them.
    /// </summary>
    public sealed class BattleReplayTests : IDisposable
    {
        /// <summary>
        /// Rifleman and Enemy share id 1 and differ only in camp.
        /// </summary>
        private static readonly SoldierIdentity Rifleman = new SoldierIdentity(1, Camp.Attacker);
        private static readonly SoldierIdentity Medic = new SoldierIdentity(2, Camp.Attacker);
        private static readonly SoldierIdentity Enemy = new SoldierIdentity(1, Camp.Defender);

        /// <summary>
        /// xUnit creates a new instance for each test, so this reset runs before every test and
        /// Dispose runs after it.
        /// </summary>
        public BattleReplayTests()
        {
            Engine.Reset();
            GameContext.Initialize();
        }

        public void Dispose()
        {
            Engine.Reset();
        }

        [Fact]
        public void LogBecomesTheBattleActionsInOrderAndInParallelSets()
        {
            var grid = new GameObject("Grid").AddComponent<Grid>();
            var battle = new SingleWaveBattle(SquadInfo(Camp.Attacker, Rifleman, Medic), SquadInfo(Camp.Defender, Enemy));
            var simulation = new SimulationInfo(7, new BattleWaveInfo(0));
            simulation.AddActionLog(new ActionLog(ActionName.StartRound));
            simulation.AddActionLog(BuffLog(Rifleman));
            simulation.AddActionLog(BuffLog(Enemy));
            simulation.AddActionLog(DiscardBuffLog(Rifleman));
            simulation.AddActionLog(new ActionLog(ActionName.StartRound));
            simulation.AddActionLog(new ActionLog(Medic, ActionName.Victory, 0));

            // Both providers read the same simulation and battle: one gives a flat list of
            // actions, the other gives sets of actions that may play together.
            var ordered = new OrderedActionsProvider(grid, simulation, battle, true).CreateActions().Cast<BattleAction>().ToList();
            var sets = new ParallelActionsProvider(grid, simulation, battle, true).CreateActions().ToList();

            // Six logs give seven actions, because the Victory log becomes an EmptyAction followed
            // by a BattleFinishedAction.
            Assert.Equal(
                new[] { typeof(RoundStartedAction), typeof(ApplyBuffAction), typeof(ApplyBuffAction), typeof(DiscardBuffAction), typeof(RoundStartedAction), typeof(EmptyAction), typeof(BattleFinishedAction) },
                ordered.Select(action => action.GetType()));
            // The round start has a set of its own. The buffs on Rifleman and Enemy share no
            // soldier, so they form set 1 with two actions. The discard on Rifleman depends on his
            // buff and opens set 2. The second round start is set 3 and the victory is set 4.
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, sets.OfType<ActionsSet>().Select(set => set.Index));
            // Each set's action count is read from the first line of its DebugInfo, after the text
            // "ActionsCount == ".
            Assert.Equal(new[] { 1, 2, 1, 1, 1 }, sets.OfType<ActionsSet>().Select(set => int.Parse(set.DebugInfo.Split('\n')[0].Substring("ActionsCount == ".Length))));
            // The finishing action follows the sets rather than joining the last one.
            Assert.IsType<BattleFinishedAction>(sets.Last());
        }

        [Fact]
        public void LogsSharingNoSoldierOrCellPlayTogether()
        {
            // The set starts at index 0 with one attack that involves Rifleman, Enemy and the
            // cells (0, 5) and (9, 5).
            var set = new ActionLogsSet(AttackLog(Rifleman, Enemy, new Position(0, 5), new Position(9, 5)), 0);

            // The Medic's move from (1, 4) shares no soldier and no cell with the attack.
            Assert.False(set.IsDependent(MoveLog(Medic, new Position(1, 4))));
            // This attack has the same target, Enemy.
            Assert.True(set.IsDependent(AttackLog(Medic, Enemy, new Position(0, 4), new Position(9, 5))));
            Assert.True(set.IsDependent(BuffLog(Rifleman)));
            // This move's From cell is the attack's From cell, (0, 5).
            Assert.True(set.IsDependent(MoveLog(Medic, new Position(0, 5))));
            Assert.True(set.IsDependent(new ActionLog(ActionName.StartRound)));

            // Once a round start is in the set, even the move that was independent above now
            // depends on it.
            set.AddLog(new ActionLog(ActionName.StartRound));
            Assert.True(set.IsDependent(MoveLog(Medic, new Position(1, 4))));
        }

        [Fact]
        public void SoldierHealthAndBuffsFollowDamageHealAndBuffEntries()
        {
            // The soldier starts at 60 health out of a maximum of 100.
            var soldier = new BattleSoldier(SoldierInfo(Rifleman, 60, 100), 2);
            var health = soldier.LifeMeasurements.HealthRecords;
            var healthChanges = new List<int>();
            var buffEvents = new List<string>();
            health.HealthChanged += healthChanges.Add;
            soldier.Buffs.BuffApplied += e => buffEvents.Add("applied " + e.Buff.Effect);
            soldier.Buffs.BuffUpdated += e => buffEvents.Add("updated " + e.Buff.Effect);
            soldier.Buffs.BuffDiscarded += e => buffEvents.Add("discarded " + e.Buff.Effect);
            var firstBuff = new MaxHealthBuffImpact(BuffStat.Health, 0.2, BuffType.Temporary, 20);
            var secondBuff = new MaxHealthBuffImpact(BuffStat.Health, 0.1, BuffType.Temporary, 10);

            // The asserted changes trace as follows: 60 − 25 = 35; adding 100 stops at the maximum
            // of 100, a change of 65; applying the buffs raises no health change; the +30 is taken
            // in full; the two discards then lower health by 20 and by 10.
            health.Health -= 25;
            health.Health += 100;
            soldier.Buffs.Apply(firstBuff);
            soldier.Buffs.Apply(secondBuff);
            health.Health += 30;
            soldier.Buffs.Discard(firstBuff);
            soldier.Buffs.Discard(secondBuff);

            Assert.Equal(new[] { -25, 65, 30, -20, -10 }, healthChanges);
            // Applying a second buff on the same stat is reported as an update. Discarding the
            // first of the two is also an update, and only the last discard is reported as
            // discarded.
            Assert.Equal(new[] { "applied Health", "updated Health", "updated Health", "discarded Health" }, buffEvents);
            // With both buffs gone, the maximum is back to its base of 100.
            Assert.Equal(100, health.MaxHealth);

            // Damage beyond the remaining health stops at 0, and healing a dead soldier leaves him
            // at 0.
            health.Health -= 500;
            health.Health += 40;
            Assert.False(health.IsAlive);
            Assert.Equal(0, health.Health);

            // Only after Reanimate does a new health value make the soldier alive again.
            soldier.LifeMeasurements.Reanimate();
            health.Health = 35;
            Assert.True(health.IsAlive);
            Assert.Equal(35, health.Health);
        }

        /// <summary>
        /// Each soldier starts at full health of 100 and gets its position in the list as its
        /// fighter index. The squad is placed before it is returned.
        /// </summary>
        private static BattleSquadInfo SquadInfo(Camp camp, params SoldierIdentity[] soldiers)
        {
            var squadInfo = new BattleSquadInfo(soldiers.Select((id, index) => SoldierInfo(id, 100, 100, index)), 3, camp.ToString());
            DispositionUtils.PlaceSquad(squadInfo);
            return squadInfo;
        }

        private static BattleSoldierInfo SoldierInfo(SoldierIdentity identity, int health, int maxHealth, int fighterIndex = 0)
        {
            var signature = new SoldierSignature(Rarity.Common, SoldierClass.Rambo, SoldierSpecialization.Spec1);
            return new BattleSoldierInfo(identity, signature, SoldierRank.Private, WeaponName.AssaultAK47, health, maxHealth, fighterIndex);
        }

        /// <summary>
        /// A temporary +5 Attack impact, placed on the same soldier whose log it is.
        /// </summary>
        private static ActionLog BuffLog(SoldierIdentity soldier)
        {
            var impacts = new SoldierBuffStatImpactList { new SoldierBuffStatImpact(new BuffStatImpact(BuffStat.Attack, 5, BuffType.Temporary), soldier) };
            var parameters = new LogParameters();
            parameters.SetParameter(LogKey.SoldiersBuffImpacts, impacts);
            return new ActionLog(soldier, ActionName.Buff, 1, parameters);
        }

        /// <summary>
        /// This discards the same +5 Attack impact that BuffLog applies.
        /// </summary>
        private static ActionLog DiscardBuffLog(SoldierIdentity soldier)
        {
            var parameters = new LogParameters();
            parameters.SetParameter(LogKey.BuffImpact, new BuffStatImpact(BuffStat.Attack, 5, BuffType.Temporary));
            return new ActionLog(soldier, ActionName.DiscardBuff, 1, parameters);
        }

        /// <summary>
        /// The attack deals 12 damage to the target, with From and ShootingTo giving the cells that
        /// the dependence check compares.
        /// </summary>
        private static ActionLog AttackLog(SoldierIdentity attacker, SoldierIdentity target, Position from, Position to)
        {
            var damage = new DamageLog(1);
            damage.AddItem(new DamageLogItem(target, 12, false));
            var parameters = new LogParameters();
            parameters.SetParameter(LogKey.Target, target);
            parameters.SetParameter(LogKey.Damage, damage);
            parameters.SetParameter(LogKey.From, from);
            parameters.SetParameter(LogKey.ShootingTo, to);
            return new ActionLog(attacker, ActionName.WeaponAttack, 1, parameters);
        }

        /// <summary>
        /// Only the From cell is set, and it takes the given position.
        /// </summary>
        private static ActionLog MoveLog(SoldierIdentity soldier, Position to)
        {
            var parameters = new LogParameters();
            parameters.SetParameter(LogKey.From, to);
            return new ActionLog(soldier, ActionName.Move, 1, parameters);
        }
    }
}
