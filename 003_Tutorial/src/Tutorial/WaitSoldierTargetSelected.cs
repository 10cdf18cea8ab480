/*
 * Wait step that completes on a click on any alive battle soldier of the given camp. OnStart
 * snapshots those soldiers from the grid singleton and adds a Clicked handler to each. OnFinish
 * removes the handlers from the same snapshot.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common.Simulation;

namespace Tutorial
{
    public sealed class WaitSoldierTargetSelected : WaitUserAction
    {
        private List<BattleSoldierView> soldiers;
        private Camp soldierCamp;

        public WaitSoldierTargetSelected(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation, Camp soldierCamp)
            : base(actionPointer, requiredLocation)
        {
            this.soldierCamp = soldierCamp;
        }

        protected override void OnStart()
        {
            var grid = this.GetBattleGrid();
            this.soldiers = this.GetAliveSoldiers(grid);

            // With no soldier of that camp alive, the step is interrupted and no handler is added.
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

        /// <summary>
        /// Filters the grid's alive soldiers by identity camp and keeps grid order. Capacity is
        /// sized to the unfiltered count. For example, 6 alive soldiers with 2 of the camp leave a
        /// list of 2 with room for 6.
        /// </summary>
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
        /// The id of the clicked soldier is not used.
        /// </summary>
        private void BattleSoldier_Clicked(SoldierIdentity id)
        {
            this.Complete();
        }
    }
}
