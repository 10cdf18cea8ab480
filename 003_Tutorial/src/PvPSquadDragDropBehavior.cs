/*
 * Handles drags of one soldier view between the squad slots, drop containers and the reserve grid
 * for a PvP arena. StartDragging records the view's original parent and removes it from any slot
 * it left. DropRelease then puts the view into an unlocked slot, a container, or back under its
 * original parent. A soldier on cooldown dropped on a slot shows a paid reset popup. The drop
 * arguments are kept so that confirming can replay the drop after the reset, and discarding
 * returns the view.
 */
using UnityEngine;

public class PvPSquadDragDropBehavior : ISquadTrooperViewDragDropBehavior
{
    private readonly UILayout allSoldierGridLayout;
    private readonly IPlayerSoldier soldier;
    private readonly PvPFightingSquadEditingView squadEditingView;

    private Transform parentBeforeDrag;
    /// <summary>
    /// Stored on every release so the popup callbacks can replay or undo the last drop.
    /// </summary>
    private SquadTrooperView prevDroppedView;
    private GameObject prevTarget;
    private string arenaId;

    public PvPSquadDragDropBehavior(UILayout allSoldierGridLayout, IPlayerSoldier soldier, PvPFightingSquadEditingView squadEditingView, string arenaId)
    {
        this.allSoldierGridLayout = allSoldierGridLayout;
        this.soldier = soldier;
        this.squadEditingView = squadEditingView;
        this.arenaId = arenaId;
    }

    public void StartDragging(GameObject draggedObject)
    {
        parentBeforeDrag = draggedObject.transform.parent;

        // The view is taken out of its slot as soon as dragging starts, so the slot is empty while
        // it is dragged. Drops that go nowhere put it back below.
        var draggedFromSlot = NGUITools.FindInParents<FightingSquadEditingSlotView>(draggedObject);
        if (draggedFromSlot != null)
        {
            draggedFromSlot.RemoveItem();
        }
    }

    public void DropRelease(SquadTrooperView droppedView, GameObject target)
    {
        prevDroppedView = droppedView;
        prevTarget = target;
        var dropTarget = target ? NGUITools.FindInParents<UIDragDropContainer>(target) : null;
        var fighterEditingView = target ? NGUITools.FindInParents<FightingSquadEditingSlotView>(target) : null;

        var droppedViewTransform = droppedView.transform;

        if (fighterEditingView != null && !fighterEditingView.IsLocked)
        {
            // The drop stops here until the player answers the popup, and the view keeps the
            // parent it has during the drag.
            if (soldier.PvPCooldown.CooldownActive)
            {
                ShowPriceConfirmationPopup();
                return;
            }

            if (fighterEditingView.IsEmpty)
            {
                fighterEditingView.SetItem(droppedView);
            }
            else
            {
                // When the target slot is occupied, its current soldier is moved to the parent the
                // dragged view came from. For example, dragging from the reserve onto a full slot
                // sends that slot's soldier to the reserve.
                var unsetItem = fighterEditingView.Item;
                fighterEditingView.RemoveItem();
                unsetItem.Reparent(parentBeforeDrag);
                fighterEditingView.SetItem(droppedView);
            }
        }
        else if (dropTarget != null)
        {
            droppedViewTransform.parent = dropTarget.reparentTarget != null ? dropTarget.reparentTarget : dropTarget.transform;

            var localPos = droppedViewTransform.localPosition;
            // z is zeroed so the view stays on the container's plane after reparenting.
            localPos.z = 0;
            droppedViewTransform.localPosition = localPos;
        }
        else
        {
            droppedViewTransform.parent = parentBeforeDrag;
            // If the original parent belongs to a slot, the view is set back in that slot, because
            // StartDragging removed it.
            fighterEditingView = NGUITools.FindInParents<FightingSquadEditingSlotView>(parentBeforeDrag);
            if (fighterEditingView != null)
            {
                fighterEditingView.SetItem(droppedView);
            }
        }

        // Every path that does not stop for the popup ends here. The scale is restored, the parent
        // change is marked and the reserve grid is repositioned.
        droppedViewTransform.localScale = Vector3.one;
        NGUITools.MarkParentAsChanged(droppedViewTransform.gameObject);
        allSoldierGridLayout.Reposition();
    }

    private void ShowPriceConfirmationPopup()
    {
        var title = Loc.GetTranslation("Shop", "ResetSoldierPvPCooldownTitle");
        var message = Loc.GetTranslation("Shop", "ResetSoldierPvPCooldownMessage");

        PopupManager.ShowPriceConfirmationDialog(title, message, soldier.PvPCooldown.ResetCooldownTimerPrice, CooldownResetConfirm, CooldownResetDiscard);
    }

    private void CooldownResetConfirm()
    {
        AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.PvPSpeedUp, arenaId + "_Speedup", (int)soldier.PvPCooldown.ResetCooldownTimerPrice.Amount);
        AnalyticLogger.LogResetSoldierCooldown(soldier.PvPCooldown.ResetCooldownTimerPrice, arenaId);
        soldier.PvPCooldown.ResetCooldownTimer();
        // Replays the stored drop after the timer reset, so the soldier goes into the slot it was
        // dropped on.
        DropRelease(prevDroppedView, prevTarget);
        squadEditingView.SortViews();
    }

    private void CooldownResetDiscard()
    {
        // Discarding puts the view back under its original parent and repositions the reserve
        // grid.
        var droppedViewTransform = prevDroppedView.transform;
        droppedViewTransform.parent = parentBeforeDrag;
        droppedViewTransform.localScale = Vector3.one;
        NGUITools.MarkParentAsChanged(droppedViewTransform.gameObject);
        allSoldierGridLayout.Reposition();
    }
}
