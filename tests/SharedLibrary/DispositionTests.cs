/*
 * Builds squads of soldiers and places them either on a DefaultDispositionManager grid or in a
 * BattleWaveInfo, then checks where each soldier starts and which additions are refused. Soldiers
 * come from the Soldier helper, whose fighter index is the slot that the grid turns into a start
 * position. An identity pairs an id with a camp, so the same id in two camps names two different
 * soldiers. Every refused placement shows up as an InvalidOperationException.
 */
using System;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using Xunit;

namespace Troopers.Tests.SharedLibrary
{
    /// <summary>
    /// L3: a battle wave's squads, the soldiers found by identity, the action log, and the
    /// placement of squads on the grid.
    /// </summary>
    public class DispositionTests
    {
        [Fact]
        public void BattleWaveHoldsOneSquadPerCampAndFindsSoldiersByIdentity()
        {
            var wave = new BattleWaveInfo(0);
            // PlaceSquad takes the squad and its soldiers together and gives each soldier a start
            // position, as the StartPosition check below expects.
            wave.PlaceSquad(new SquadInfo(Camp.Attacker, 3), new[] { Soldier(1, Camp.Attacker, 0), Soldier(2, Camp.Attacker, 1) });
            wave.PlaceSquad(new SquadInfo(Camp.Defender, 3), new[] { Soldier(1, Camp.Defender, 0) });
            var simulation = new SimulationInfo(42, wave);

            simulation.AddActionLog(new ActionLog(new SoldierIdentity(2, Camp.Attacker), ActionName.WeaponAttack, 3));
            // The empty log is passed in too, yet only the weapon attack is kept, so
            // ActionLog.Empty is not recorded.
            simulation.AddActionLog(ActionLog.Empty);

            // The lookup returns the very instance the squad holds.
            Assert.Same(wave.AttackerSquad.Soldiers.Last(), wave.GetSoldier(new SoldierIdentity(2, Camp.Attacker)));
            // Id 2 exists only in the Attacker camp, and a miss returns null rather than throwing.
            Assert.Null(wave.GetSoldier(new SoldierIdentity(2, Camp.Defender)));
            Assert.All(wave.Squads.SelectMany(squad => squad.Soldiers), soldier => Assert.NotNull(soldier.StartPosition));
            Assert.Equal(ActionName.WeaponAttack, Assert.Single(simulation.ActionLogs).ActionName);
            // The wave already has a Defender squad, so a second squad for that camp is refused.
            Assert.Throws<InvalidOperationException>(() => wave.PlaceSquad(new SquadInfo(Camp.Defender, 1), new SoldierInfo[0]));
        }

        [Fact]
        public void EachCampFillsColumnsFromItsOwnEdge()
        {
            // Three columns, two rows: index 0 takes the top row of the camp's edge column.
            var manager = new DefaultDispositionManager(3, 2);
            var blue = new SquadInfo(Camp.Blue, 3);
            var defender = new SquadInfo(Camp.Defender, 3);

            foreach (int index in new[] { 0, 1, 2 })
            {
                // Fighter indexes 0, 1 and 2 become (0,1), (0,0) and (1,1): each column takes two
                // indexes, the first of them on row 1.
                blue.AddSoldier(Soldier(index + 1, Camp.Blue, index), manager);
            }

            defender.AddSoldier(Soldier(1, Camp.Defender, 0), manager);
            defender.AddSoldier(Soldier(2, Camp.Defender, 3), manager);

            Assert.Equal(new[] { new Position(0, 1), new Position(0, 0), new Position(1, 1) }, blue.Soldiers.Select(soldier => soldier.StartPosition));
            // The Defender fills from the far column: index 0 lands at (2,1), and index 3, the
            // second slot of the next column inward, lands at (1,0).
            Assert.Equal(new[] { new Position(2, 1), new Position(1, 0) }, defender.Soldiers.Select(soldier => soldier.StartPosition));
            // A squad whose soldiers are already on the grid cannot be placed again.
            Assert.Throws<InvalidOperationException>(() => manager.PlaceSquad(blue));
            // Index 6 is past the six cells of a 3 × 2 grid, whose indexes run from 0 to 5.
            Assert.Throws<InvalidOperationException>(() => defender.AddSoldier(Soldier(3, Camp.Defender, 6), manager));
        }

        [Fact]
        public void SquadRefusesAnOccupiedCellAnotherCampAndARepeatedIdentity()
        {
            var manager = new DefaultDispositionManager(3, 2);
            var squad = new SquadInfo(Camp.Attacker, 3);
            squad.AddSoldier(Soldier(1, Camp.Attacker, 1), manager);

            // A new Position instance for the same cell must count as taken.
            Assert.Throws<InvalidOperationException>(() => squad.AddSoldier(Soldier(2, Camp.Attacker, 1), manager));
            // A Defender soldier cannot join an Attacker squad, even at a free cell.
            Assert.Throws<InvalidOperationException>(() => squad.AddSoldier(Soldier(3, Camp.Defender, 2), manager));
            // Id 1 is already in the squad, so the same identity is refused at another free cell.
            Assert.Throws<InvalidOperationException>(() => squad.AddSoldier(Soldier(1, Camp.Attacker, 2), manager));
            // The refused additions leave nothing behind: the squad still holds only its first
            // soldier.
            Assert.Equal(1, squad.SoldiersCount);
        }

        [Fact]
        public void FullSquadTakesANewSoldierOnlyInPlaceOfADeadOne()
        {
            var manager = new DefaultDispositionManager(3, 2);
            var squad = new SquadInfo(Camp.Attacker, 2);
            SoldierInfo fallen = Soldier(1, Camp.Attacker, 0);
            squad.AddSoldier(fallen, manager);
            squad.AddSoldier(Soldier(2, Camp.Attacker, 1), manager);

            // Both soldiers are alive and the squad's size is 2, so there is no room and no one to
            // replace.
            Assert.Throws<InvalidOperationException>(() => squad.AddOrReplaceSoldier(Soldier(3, Camp.Attacker, 0), manager));

            // Zero health marks this soldier as one that may be replaced.
            fallen.Health = 0;
            squad.AddOrReplaceSoldier(Soldier(3, Camp.Attacker, 0), manager);

            // The dead soldier leaves and the newcomer joins at the end of the list, not at the
            // dead soldier's place in the order.
            Assert.Equal(new[] { 2, 3 }, squad.Soldiers.Select(soldier => soldier.Identity.Id));
            // Fighter index 0 puts the newcomer on cell (0,1), the cell the fallen soldier held.
            Assert.Equal(new Position(0, 1), squad.GetSoldier(new SoldierIdentity(3, Camp.Attacker)).StartPosition);
        }

        private static SoldierInfo Soldier(int id, Camp camp, int fighterIndex)
        {
            var signature = new SoldierSignature(Rarity.Common, SoldierClass.Rambo, SoldierSpecialization.Spec1);
            return new SoldierInfo(new SoldierIdentity(id, camp), signature, 100, fighterIndex);
        }
    }
}
