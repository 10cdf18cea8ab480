/*
 * Moves trooper views between squad slots and containers in the PvE squad editor. StartDragging
 * records the view's parent and takes it out of any squad slot. DropRelease puts the view into an
 * unlocked slot (swapping out the view already there), into a drag-drop container, or back where
 * it came from, then repositions the soldier grid. One instance is shared by all views from a
 * factory, so parentBeforeDrag holds only the latest drag.
 */
using UnityEngine;

public class PvESquadDragDropBehavior : ISquadTrooperViewDragDropBehavior
{
  private readonly FightingSquadEditingView squadEditingView;
  private Transform parentBeforeDrag;
  private UILayout allSoldierGridLayout;

  public PvESquadDragDropBehavior(UILayout allSoldierGridLayout)
  {
    this.allSoldierGridLayout = allSoldierGridLayout;  
  }

  public void StartDragging(GameObject draggedObject)
  {
    // Must be recorded before the slot is cleared so DropRelease can send views back here.
    parentBeforeDrag = draggedObject.transform.parent;

    // A view dragged out of a squad slot is removed from that slot right away.
    var draggedViewInSquadSlot = NGUITools.FindInParents<FightingSquadEditingSlotView>(draggedObject);
    if (draggedViewInSquadSlot != null)
      draggedViewInSquadSlot.RemoveItem();
  }

  public void DropRelease(SquadTrooperView droppedView, GameObject target)
  {
    var droppedViewTransform = droppedView.transform;
    // A missing target makes both lookups null, which leads to the return branch below.
    var dropTargetContainer = target ? NGUITools.FindInParents<UIDragDropContainer>(target) : null;
    var dropTargetSlotView = target ? NGUITools.FindInParents<FightingSquadEditingSlotView>(target) : null;

    // A locked slot is ignored, and the drop falls through to the container check.
    if (dropTargetSlotView != null && !dropTargetSlotView.IsLocked)
    {
      if (dropTargetSlotView.IsEmpty)
        dropTargetSlotView.SetItem(droppedView);
      else
      {
        // Swap: the slot's current view moves to the dragged view's former parent. For example,
        // dropping reserve soldier A on a slot holding B sends B to the reserve grid and puts A in
        // the slot.
        var temp = dropTargetSlotView.Item;
        dropTargetSlotView.RemoveItem();
        temp.Reparent(parentBeforeDrag);
        dropTargetSlotView.SetItem(droppedView);
      }
    }
    else if (dropTargetContainer != null)
    {
      // The container's reparentTarget is preferred over its own transform, and z is reset to 0.
      droppedViewTransform.parent = dropTargetContainer.reparentTarget != null ? dropTargetContainer.reparentTarget : dropTargetContainer.transform;
      var position = droppedViewTransform.localPosition;
      position.z = 0f;
      droppedViewTransform.localPosition = position;
    }
    else
    {
      // Returns the view to where it started. If that is inside a squad slot, it is set back into
      // the slot, since StartDragging removed it.
      droppedViewTransform.parent = parentBeforeDrag;
      dropTargetSlotView = NGUITools.FindInParents<FightingSquadEditingSlotView>(parentBeforeDrag);
      if (dropTargetSlotView != null)
        dropTargetSlotView.SetItem(droppedView);
    }

    droppedViewTransform.localScale = Vector3.one;
    NGUITools.MarkParentAsChanged(droppedViewTransform.gameObject);
    
    // The reserve grid is repositioned after every drop.
    allSoldierGridLayout.Reposition();
  }
}
