/*
 * Shows a list of equipment groups as a pool of slot views under one pivot object. The pool grows
 * by instantiating the slot prefab, and surplus slots are deactivated rather than destroyed. Setup
 * first works out how many slots the new list needs, padded to fill the grid, and compares that
 * with the number of currently active slots. If the counts differ, the refill runs through the
 * redraw object and is followed by a layout reposition and a scroll reset; otherwise slots are
 * refilled in place. Slot selections and strong presses are re-raised as this view's events, and
 * EquipmentUpdated is raised through a delayed call after every refill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dranera.Unity;
using Dranera.Unity.UI.Extensions;

public sealed class EquipmentGroupsView : MonoBehaviour
{
    /// <summary>
    /// Slot object name pattern, filled with a four-digit zero-padded index; for example, index 7
    /// gives "0007 GroupView".
    /// </summary>
    const string EQUIPMENT_GROUP_SLOT_NAME_TEMPLATE = "{0} GroupView";

    [Tooltip("Parent game object of all soldier equipment group views.")]
    [SerializeField]
    private GameObject viewsPivot;

    [Tooltip("Object responsible for the layout of group views.")]
    [SerializeField]
    private UILayout layout;

    [Tooltip("Object responsible for redraw of the view.")]
    [SerializeField]
    private UIRedraw viewRedraw;

    [Tooltip("Object responsible for scrolling through the list of badges.")]
    [SerializeField]
    private UIScrollView scrollView;

    [Tooltip("Prefab of the view visualizing soldier equipment group slot.")]
    [SerializeField]
    private GameObject equipmentGroupSlotPrefab;

    [Tooltip("Object contains grid setting. Using for control scroll view state.")]
    [SerializeField]
    private ExtendableGridContentsSetting gridContentsSettings;

    [Tooltip("Value indicating whether empty slot should be transparent.")]
    [SerializeField]
    private bool makeTransparentEmptySlots;

    /// <summary>
    /// Pool of slot views in creation order. The slot at index i shows the i-th group after
    /// sorting. Entries are never removed; inactive ones are reused on the next refill.
    /// </summary>
    private List<EquipmentGroupSlot> equipmentGroupSlots = new List<EquipmentGroupSlot>();

    public event Action<EquipmentGroup> EquipmentGroupSelected;
    public event Action<EquipmentGroup> EquipmentStrongPressed;
    public event Action EquipmentUpdated;

    private void Awake()
    {
        var groupSlotIndex = 0;
        foreach (EquipmentGroupSlot groupSlot in equipmentGroupSlots)
        {
            groupSlot.GroupSelected += EquipmentGroupSlot_Selected;
            groupSlot.StrongPressed += EquipmentGroupSlot_StrongPressed;
            groupSlot.name = string.Format(EQUIPMENT_GROUP_SLOT_NAME_TEMPLATE, GetValueWithPrefix(groupSlotIndex));
            groupSlotIndex++;
        }
    }

    public void Setup(IList<EquipmentGroup> equipmentGroups)
    {
        // A redraw is needed only when the required slot count changes. The same count with
        // different groups just refills the existing slots.
        if(IsNeedRedrawView(equipmentGroups))
        {
            Redraw(equipmentGroups);
        }
        else
        {
            UpdateEquipmentSlots(equipmentGroups);
        }
    }

    /// <summary>
    /// For tutorial needs.
    /// </summary>
    /// <returns>Group that is available for tutorial</returns>
    public GameObject GetRandomEquipmentItem()
    {
        // Despite the name, this returns the first slot, in sorted slot order, whose group is
        // available, or null when no slot qualifies.
        EquipmentGroupSlot randomSlot = equipmentGroupSlots.FirstOrDefault(slot => slot.IsGroupAvailable);
        return randomSlot != null
            ? randomSlot.gameObject
            : null;
    }

    private bool IsNeedRedrawView(IList<EquipmentGroup> equipmentGroups)
    {
        // Example: with MinVisibleCells 6 and ColumnHeight 3, eight groups need 9 slots; if 9
        // slots are already active, no redraw happens.
        int slotsCount = GetEquipmentGroupSlotsCount(equipmentGroups.Count);
        int visibleSlotsCount = GetCurrentlyVisibleSlotsCount();
        return visibleSlotsCount != slotsCount;
    }

    private void Redraw(IList<EquipmentGroup> equipmentGroups)
    {
        // The slots are filled before dragging is set up, because the layout reposition and the
        // scroll enabling depend on the slots that now exist and are active.
        var redrawAction = new Action(() =>
        {
            UpdateEquipmentSlots(equipmentGroups);
            SetupDragging();
        });

        viewRedraw.Redraw(redrawAction);
    }

    private void UpdateEquipmentSlots(IList<EquipmentGroup> equipmentGroups)
    {
        // ToList makes a new list, so the sort below does not reorder the caller's list.
        SetupGroupSlots(equipmentGroups.ToList());
        // Listeners hear about the update only after the delay passed here, not at the moment the
        // slots are filled.
        FunctionalityAction.ExecuteDelayed(OnEquipmentUpdated, 0.2f);
    }

    private void SetupGroupSlots(List<EquipmentGroup> equipmentGroups)
    {
        // List.Sort is not stable, so groups that compare as equal may swap slots between refills.
        equipmentGroups.Sort((group1, group2) => group1.CompareTo(group2));

        int groupsCount = equipmentGroups.Count;
        int slotsCount = GetEquipmentGroupSlotsCount(groupsCount);
        // slotIndex is declared outside the loop so that, once the loop ends, it equals slotsCount
        // and marks where the deactivation of leftover slots begins.
        int slotIndex = 0;

        for (; slotIndex < slotsCount; slotIndex++)
        {
            // Slots are requested in increasing index order, so a missing slot is always the next
            // one to append.
            EquipmentGroupSlot slot = GetEquipmentGroupSlot(slotIndex);
            slot.gameObject.SetActive(true);

            // Slots beyond the group count are padding cells that keep the grid full. They stay
            // active but show no group.
            if (slotIndex < groupsCount)
            {
                slot.ShowGroup(equipmentGroups[slotIndex]);
            }
            else
            {
                slot.HideGroup();
            }

            if (makeTransparentEmptySlots)
            {
                slot.UpdateSlotAvailability();
            }
        }

        // Deactivates slots left over from an earlier, longer list.
        DisableSlotsRange(slotIndex);
    }

    private void DisableSlotsRange(int startIndex)
    {
        if(startIndex < equipmentGroupSlots.Count)
        {
            for(var i = startIndex; i < equipmentGroupSlots.Count; i++)
            {
                EquipmentGroupSlot slot = equipmentGroupSlots[i];
                slot.HideGroup();
                slot.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns 0 for no groups and MinVisibleCells for counts up to that minimum. Otherwise the
    /// count is rounded up to a multiple of ColumnHeight. Example: with MinVisibleCells 8 and
    /// ColumnHeight 4, ten groups give 10/4*4 = 8, and the remainder of 2 raises this to 12.
    /// </summary>
    private int GetEquipmentGroupSlotsCount(int groupsCount)
    {
        if (groupsCount == 0)
        {
            return 0;
        }

        if(groupsCount <= gridContentsSettings.MinVisibleCells)
        {
            return gridContentsSettings.MinVisibleCells;
        }

        // Integer division floors, so this is the largest multiple of ColumnHeight that is not
        // above groupsCount.
        int groupsCountMultipleColumnHeight = groupsCount / gridContentsSettings.ColumnHeight * gridContentsSettings.ColumnHeight;
        return groupsCount % gridContentsSettings.ColumnHeight == 0
            ? groupsCountMultipleColumnHeight
            : groupsCountMultipleColumnHeight + gridContentsSettings.ColumnHeight;
    }

    private int GetCurrentlyVisibleSlotsCount()
    {
        var visibleSlotsCount = 0;
        foreach(var groupSlot in equipmentGroupSlots)
        {
            // Counts activeSelf, which is the value SetupGroupSlots and DisableSlotsRange toggle.
            if (groupSlot.gameObject.activeSelf)
            {
                visibleSlotsCount++;
            }
        }

        return visibleSlotsCount;
    }

    private void SetupDragging()
    {
        layout.Reposition();
        scrollView.SetDragAmount(0f, 0f, false);
        // Transform.childCount also counts inactive children, so pooled slots that are deactivated
        // still count toward enabling the scroll.
        scrollView.enabled = viewsPivot.transform.childCount > gridContentsSettings.MinVisibleCells;
    }

    private EquipmentGroupSlot GetEquipmentGroupSlot(int index)
    {
        if (index < equipmentGroupSlots.Count)
        {
            return equipmentGroupSlots[index];
        }

        return CreateEquipmentGroupSlot();
    }

    private EquipmentGroupSlot CreateEquipmentGroupSlot()
    {
        var slotView = NGUITools.AddChild(viewsPivot.gameObject, equipmentGroupSlotPrefab);
        var equipmentItemSlot = slotView.GetComponent<EquipmentGroupSlot>();
        slotView.SetWidgetParent(viewsPivot.gameObject);
        slotView.transform.Reset(true);

        AddEquipmentGroupSlot(equipmentItemSlot);

        return equipmentItemSlot;
    }

    private void AddEquipmentGroupSlot(EquipmentGroupSlot equipmentGroupSlot)
    {
        equipmentGroupSlots.Add(equipmentGroupSlot);

        equipmentGroupSlot.GroupSelected += EquipmentGroupSlot_Selected;
        equipmentGroupSlot.StrongPressed += EquipmentGroupSlot_StrongPressed;

        // The name is formatted after the slot is added, so the first slot created is named with
        // index 1.
        equipmentGroupSlot.name = string.Format(EQUIPMENT_GROUP_SLOT_NAME_TEMPLATE, GetValueWithPrefix(equipmentGroupSlots.Count));
    }

    private string GetValueWithPrefix(int index)
    {
        return index.ToString("D4");
    }

    private void EquipmentGroupSlot_Selected(EquipmentGroup group)
    {
        OnEquipmentGroupSelected(group);
    }

    private void EquipmentGroupSlot_StrongPressed(EquipmentGroup group)
    {
        OnStrongPressed(group);
    }

    private void OnEquipmentGroupSelected(EquipmentGroup group)
    {
        // Copying the delegate to a local first means an unsubscription between the null check and
        // the call cannot cause a null invocation.
        var handler = EquipmentGroupSelected;
        if (handler != null)
        {
            handler(group);
        }
    }

    private void OnStrongPressed(EquipmentGroup group)
    {
        var handler = EquipmentStrongPressed;
        if (handler != null)
        {
            handler(group);
        }
    }

    private void OnEquipmentUpdated()
    {
        var handler = EquipmentUpdated;
        if (handler != null)
        {
            handler();
        }
    }
}
