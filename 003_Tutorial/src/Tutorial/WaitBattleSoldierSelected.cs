/*
 * Wait step that completes when the player clicks any alive battle soldier of one camp. On start
 * it reads the grid singleton, keeps the alive soldiers whose identity camp matches, and
 * subscribes to each one's Clicked event. On finish it unsubscribes from that same cached list, so
 * soldiers that appear later are never watched.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common.Simulation;

namespace Tutorial
{
    /// <summary>Gets complete when one of suitable alive soldier at the battle is selected.</summary>
    public sealed class WaitBattleSoldierSelected : WaitUserAction
    {
        private List<BattleSoldierView> soldiers;
        private Camp soldierCamp;

        public WaitBattleSoldierSelected(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation, Camp soldierCamp)
            : base(actionPointer, requiredLocation)
        {
            this.soldierCamp = soldierCamp;
        }

        protected override void OnStart()
        {
            var grid = this.GetBattleGrid();
            this.soldiers = this.GetAliveSoldiers(grid);

            // An empty filtered list leaves nothing to click, so the step is interrupted and no
            // handlers are added.
            if (this.soldiers.Count == 0)
            {
                // no soldiers to move
                this.Interrupt();
                return;
            }

            this.AddEventHandlers(this.soldiers);
        }

        protected override void OnFinish()
        {
            // The null check covers a finish before any start has built the list.
            if (this.soldiers != null)
                this.RemoveEventHandlers(this.soldiers);
        }

        private void AddEventHandlers(IEnumerable<BattleSoldierView> battleSoldiers)
        {
            foreach (var soldier in battleSoldiers)
                soldier.Clicked += this.BattleSoldier_Clicked;
        }

        private void RemoveEventHandlers(IEnumerable<BattleSoldierView> battleSoldiers)
        {
            foreach (var soldier in battleSoldiers)
                soldier.Clicked -= this.BattleSoldier_Clicked;
        }

        private Grid GetBattleGrid()
        {
            return Grid.Instance;
        }

        private List<BattleSoldierView> GetAliveSoldiers(Grid grid)
        {
            var all = grid.GetAliveSoldiers();
            var filtered = new List<BattleSoldierView>(all.Count);

            foreach (var soldier in all)
            {
                if (soldier.Identity.Camp == this.soldierCamp)
                    filtered.Add(soldier);
            }

            return filtered;
        }

        /// <summary>
        /// The clicked soldier's id is not checked; any soldier in the cached list completes the
        /// step.
        /// </summary>
        private void BattleSoldier_Clicked(SoldierIdentity id)
        {
            this.Complete();
        }
    }
}
