/*
 * Handles drops of a whole squad preset view. A preset dropped on an unlocked squad slot fills the
 * slots in order. If it is unavailable, the player is first offered a paid cooldown reset, and
 * confirming applies the drop. The dropped view is kept between release and the popup's answer.
 * The isDraggingStarted flag tells a real drag from a bare release, and a bare release onto the
 * single-soldier parent turns the view into a single reserve soldier. Any other drop sends the
 * view back into its preset.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public sealed class PvPPresetDragDropBehavior : ISquadTrooperViewDragDropBehavior
{
    private readonly PvPSquadPresetView presetView;
    private readonly FightingSquadEditingSlotView[] squadSlots;
    private readonly Transform singleSoldiersParent;
    private readonly PvPDragDropBehaviorFactory pvpDragDropBehaviorFactory;
    private readonly PvPFightingSquadEditingView fightingSquadEditingView;

    /// <summary>
    /// Kept so that the cooldown popup callbacks, which run later, know which view was dropped.
    /// </summary>
    private SquadTrooperView currentDroppedView;
    private bool isDraggingStarted;
    private string arenaId;

    public PvPPresetDragDropBehavior(FightingSquadEditingSlotView[] squadSlots, Transform singleSoldiersParent, PvPSquadPresetView presetView, PvPDragDropBehaviorFactory pvpDragDropBehaviorFactory, PvPFightingSquadEditingView fightingSquadEditingView, string arenaId)
    {
        this.squadSlots = squadSlots;
        this.singleSoldiersParent = singleSoldiersParent;
        this.presetView = presetView;
        this.pvpDragDropBehaviorFactory = pvpDragDropBehaviorFactory;
        this.fightingSquadEditingView = fightingSquadEditingView;
        this.arenaId = arenaId;
    }

    public void StartDragging(GameObject draggedObject)
    {
        isDraggingStarted = true;
    }

    public void DropRelease(SquadTrooperView droppedView, GameObject target)
    {
        currentDroppedView = droppedView;
        // A slot drop takes priority. A release that never began a drag and lands on the
        // single-soldier parent becomes a single reserve soldier.
        if (IsDropToSquadSlots(target))
        {
            ProcessDropToSlot();
        }
        else if (!isDraggingStarted && target.transform == singleSoldiersParent)
        {
            droppedView.transform.parent = singleSoldiersParent;
            SetupSoldierViewForGrid(droppedView);
        }
        else
        {
            ProcessReturnToReservistsContainer(droppedView.transform);
        }

        // Cleared after every release, so the next release counts as a drag only if StartDragging
        // runs again.
        isDraggingStarted = false;
    }
    
    private void ProcessReturnToReservistsContainer(Transform droppedViewTransform)
    {
        presetView.ReturnTrooperView(droppedViewTransform);
    }

    private void ProcessDropToSlot()
    {
        // An unavailable preset goes through the cooldown popup. Its confirm handler resets the
        // timer and calls this method again.
        if (presetView.SquadPreset.IsAvailable)
            SetPresetToSquad();
        else
            ShowCooldownResetConfirmationPopup();
    }

    private void SetPresetToSquad()
    {
        var droppedViewTransform = currentDroppedView.transform;
        droppedViewTransform.localScale = Vector3.one;

        var presetSoldierViews = presetView.PresetTrooperViews;

        // Presets are swapped directly only when the current squad is itself a preset and every
        // slot is filled. Otherwise the preset's soldiers go into the slots one by one.
        if (fightingSquadEditingView.CurrentSquadConsistOfPreset())
        {
            if (squadSlots.All(item => !item.IsEmpty))
            {
                SwapPresets(presetSoldierViews);
                return;
            }
        }

        SwapPresetWithSingleSoldiers(presetSoldierViews);
    }

    private void SwapPresetWithSingleSoldiers(IList<SquadTrooperView> presetSoldierViews)
    {
        // Preset soldier i goes into slot i, so the preset must not have more soldiers than there
        // are squad slots.
        for (var i = 0; i < presetSoldierViews.Count; i++)
        {
            var slot = squadSlots[i];
            var soldierView = presetSoldierViews[i];
            if (!slot.IsEmpty)
            {
                var slotItem = slot.Item;
                slot.RemoveItem();
                // A slot's current occupant is moved to the single-soldier parent before the
                // preset soldier takes its place.
                slotItem.Reparent(singleSoldiersParent);
            }

            slot.SetItem(soldierView);
            SetupSoldierViewForGrid(soldierView);
        }

        // The preset's soldiers are now in slots or the grid, so the empty preset view is returned
        // to the pool.
        fightingSquadEditingView.RemovePresetView(presetView);
    }

    private void SwapPresets(IList<SquadTrooperView> presetSoldierViews)
    {
        for (var i = 0; i < presetSoldierViews.Count; i++)
        {
            var slot = squadSlots[i];
            var soldierView = presetSoldierViews[i];
            slot.RemoveItem();
            slot.SetItem(soldierView);
        }

        // Slot occupants are replaced without being moved here. The view refresh rebuilds the
        // slots, reserve and presets from the squad state.
        fightingSquadEditingView.RefreshView(true);
    }

    private void SetupSoldierViewForGrid(SquadTrooperView soldierView)
    {
        // Once a soldier leaves its preset, it gets single-soldier drag and strong-press
        // behaviors, so later drags move it on its own.
        var singleSoldierBehavior = GetSingleSoldierBehavior(soldierView.Soldier);
        soldierView.SetDragDropBehavior(singleSoldierBehavior);
        soldierView.SetStrongPressBehaviour(new TrooperViewStrongPressBehaviour(soldierView, singleSoldierBehavior, fightingSquadEditingView, singleSoldiersParent));
        fightingSquadEditingView.AddTrooperToGrid(soldierView);
        NGUITools.MarkParentAsChanged(soldierView.gameObject);
    }

    private ISquadTrooperViewDragDropBehavior GetSingleSoldierBehavior(IPlayerSoldier soldier)
    {
        return pvpDragDropBehaviorFactory.CreateSingleSoldierBehavior(soldier);
    }

    private void ShowCooldownResetConfirmationPopup()
    {
        var title = Loc.GetTranslation("Shop", "ResetSoldierPvPCooldownTitle");
        var message = Loc.GetTranslation("Shop", "ResetSoldierPvPCooldownMessage");

        PopupManager.ShowPriceConfirmationDialog(title, message, presetView.SquadPreset.ResetCooldownPrice, CooldownResetConfirm, CooldownResetDiscard);
    }

    private void CooldownResetConfirm()
    {
        // Logs the coins spent with the arena id plus "_Speedup" before resetting the preset's
        // cooldown timer.
        AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.PvPSpeedUp, arenaId + "_Speedup", (int)presetView.SquadPreset.ResetCooldownPrice.Amount);
        AnalyticLogger.LogResetSoldierCooldown(presetView.SquadPreset.ResetCooldownPrice, arenaId);
        presetView.SquadPreset.ResetCooldownTimer();
        // Runs the slot drop again now that the timer has been reset, which is expected to send it
        // to SetPresetToSquad.
        ProcessDropToSlot();
        fightingSquadEditingView.SortViews();
    }

    private void CooldownResetDiscard()
    {
        ProcessReturnToReservistsContainer(currentDroppedView.transform);
    }

    private bool IsDropToSquadSlots(GameObject target)
    {
        // A null or destroyed target, or a locked slot, does not count as a squad slot.
        var dropTarget = target ? NGUITools.FindInParents<FightingSquadEditingSlotView>(target) : null;
        return dropTarget != null && !dropTarget.IsLocked;
    }
}
