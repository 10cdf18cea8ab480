/*
 * Points at the soldier of a given camp with the lowest health and keeps following whichever
 * soldier that is. Show places a pointer at the chosen soldier's grid cell if one exists, then
 * starts a coroutine that picks the soldier again every second and either creates the pointer or
 * moves it to the new cell. Hide removes the pointer and stops that coroutine. Both paths share
 * the interactionPointer field, which is null while no pointer is shown.
 */
using System.Collections;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

namespace Tutorial
{
    /// <summary>
    /// Represent tutorial pointer that show on soldier with lower health.
    /// </summary>
    public sealed class BattleSoldierInteractionPointer : ITutorialActionPointer
    {
        private const string POINTER_OBJECT_PATH = "Battle/BattleSetup/BattleSoldierPointer";
        private const float CHECK_POINTER_TARGET_INTERVAL = 1f;

        private readonly IResourceHelper resources;
        private readonly Camp camp;
        private GameObjectInteractionTutorialPointer interactionPointer;
        private CoroutineExecution checkPointerTargetCoroutine;

        public BattleSoldierInteractionPointer(Camp camp, IResourceHelper resources)
        {
            this.camp = camp;
            this.resources = resources;
        }

        public void Show()
        {
            BattleSoldierView soldier = GetSoldier();
            if (soldier)
            {
                ShowInteractionPointer(soldier);
            }
            // The coroutine starts even when no soldier was found, so the pointer appears once one
            // becomes available.
            checkPointerTargetCoroutine = CoroutineUtils.StartCoroutine(CheckUpdatePointerTarget());
        }
        
        public void Hide()
        {
            HideInteractionPointer();
        }

        private BattleSoldierView GetSoldier()
        {
            // Example: alive soldiers of the camp with health 40, 15 and 15 sort to 15, 15, 40.
            // OrderBy is stable, so the 15 that GetAliveSoldiers returned first is chosen; a camp
            // with no alive soldiers gives null.
            var soldiers = Grid.Instance.GetAliveSoldiers(s => s.Identity.Camp == camp);
            var soldiersByHealth = soldiers.OrderBy(s => s.Health);
            return soldiersByHealth.FirstOrDefault(s => s.IsAlive);
        }

        private void ShowInteractionPointer(BattleSoldierView soldier)
        {
            var position = Grid.Instance.GetCellPosition(soldier.PositionOnGrid);
            this.interactionPointer = new GameObjectInteractionTutorialPointer(position, resources, new BattleCameraLinker(), POINTER_OBJECT_PATH);
            this.interactionPointer.Show();
        }

        private void SetInteractionPointerTarget(BattleSoldierView soldier)
        {
            var position = Grid.Instance.GetCellPosition(soldier.PositionOnGrid);
            this.interactionPointer.SetObjectGlobalPosition(position);
        }

        private IEnumerator CheckUpdatePointerTarget()
        {
            while (true)
            {
                yield return new WaitForSeconds(CHECK_POINTER_TARGET_INTERVAL);

                BattleSoldierView soldier = GetSoldier();
                // When no soldier is found, an existing pointer stays at its last cell.
                if (soldier != null)
                {
                    if (this.interactionPointer == null)
                    {
                        ShowInteractionPointer(soldier);
                    }
                    else
                    {
                        SetInteractionPointerTarget(soldier);
                    }
                }
            }
        }

        private void HideInteractionPointer()
        {
            if (this.interactionPointer != null)
            {
                this.interactionPointer.Hide();
                this.interactionPointer = null;
            }

            if (this.checkPointerTargetCoroutine != null)
            {
                this.checkPointerTargetCoroutine.Stop();
                this.checkPointerTargetCoroutine = null;
            }
        }
    }
}
