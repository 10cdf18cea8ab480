/*
 * Lays out consumable stacks in a scrollable grid of reusable slots. ShowConsumables toggles the
 * empty label and then compares the slot count the new stacks need with the number of active
 * slots. On a mismatch it refills the slots and resets the layout and scroll inside a UIRedraw
 * callback; otherwise it refills the slots in place. Slots are created from the prefab on demand
 * and kept for reuse, and surplus slots are deactivated rather than destroyed. Filled slots show a
 * stack with its configured limit, padding slots are emptied, and each slot's selection is
 * forwarded through ConsumableSelected.
 */
using UnityEngine;
using FS;
using System.Collections.Generic;
using System.Linq;
using System;
using Dranera.PocketStrike.Resources;
using Dranera.Troopers.Client;

public class InventoryConsumablesView : MonoBehaviour
{
    private const string INVENTORY_SLOT_NAME_TEMPLATE = "{0} InventorySlot";

    [SerializeField]
    [Tooltip("Object responsible for scrolling through the list of items.")]
    private UIScrollView scrollView;

    [SerializeField]
    [Tooltip("Parent game object of all items columns.")]
    private Transform viewsPivot;

    [SerializeField]
    [Tooltip("Object responsible for the layout of items.")]
    private UILayout layout;

    [SerializeField]
    [Tooltip("Object responsible for redraw of the view.")]
    private UIRedraw viewRedraw;

    [SerializeField]
    [Tooltip("Prefab of the slot of the item view.")]
    private GameObject inventorySlotPrefab;

    [SerializeField]
    [Tooltip("Settings for initialization view with the predetermined count of slots.")]
    private ExtendableGridContentsSetting gridContentsSettings;

    [SerializeField]
    [Tooltip("Value indicating whether empty slot should be transparent.")]
    private bool makeTransparentEmptySlots;

    [SerializeField]
    [Tooltip("Label shown when inventory with consumables is empty.")]
    private GameObject emptyLabelRoot;

    /// <summary>
    /// Every slot ever created, in creation order, so list index equals the index of the stack
    /// shown in it. Only active entries count as visible.
    /// </summary>
    List<InventoryConsumableSlot> inventoryItemStackSlots = new List<InventoryConsumableSlot>();

    public event Action<ConsumableItem> ConsumableSelected;

    public void ShowConsumables(IEnumerable<InventoryItemStack<ConsumableItem>> itemStacks, ConsumableConfiguration consumableConfiguration)
    {
        if (!itemStacks.Any())
        {
            this.emptyLabelRoot.SetActive(true);
        }
        else
        {
            this.emptyLabelRoot.SetActive(false);
        }

        // A different slot count means the grid shape changes, so the layout and scroll position
        // must be recomputed.
        if (IsNeedRedrawView(itemStacks))
        {
            Redraw(itemStacks, consumableConfiguration);
        }
        else
        {
            // ToList materializes the stacks once so they can be read by index.
            SetupInventoryStackViews(itemStacks.ToList(), consumableConfiguration);
        }
    }

    private bool IsNeedRedrawView(IEnumerable<InventoryItemStack<ConsumableItem>> itemStacks)
    {
        int newInventorySlotsCount = GetInventorySlotsCount(itemStacks.Count());
        int currentInventorySlotsCount = GetCurrentlyVisibleInventorySlotsCount();
        return currentInventorySlotsCount != newInventorySlotsCount;
    }

    private void Redraw(IEnumerable<InventoryItemStack<ConsumableItem>> itemStacks, ConsumableConfiguration consumableConfiguration)
    {
        Action redraw = () =>
            {
                // The lambda captures itemStacks, so the sequence is enumerated when the redraw
                // callback runs, not at this call.
                SetupInventoryStackViews(itemStacks.ToList(), consumableConfiguration);
                SetupDragging();
            };

        viewRedraw.Redraw(redraw);
    }

    /// <summary>
    /// Never returns less than MinVisibleCells for a non-empty inventory, and otherwise rounds up
    /// to whole columns. With MinVisibleCells 8 and ColumnHeight 3: 0 stacks give 0, 5 give 8, 10
    /// give 9 + 3 = 12, and 12 give 12.
    /// </summary>
    int GetInventorySlotsCount(int stacksCount)
    {
        if (stacksCount == 0)
        {
            return 0;
        }

        if (stacksCount <= gridContentsSettings.MinVisibleCells)
        {
            return gridContentsSettings.MinVisibleCells;
        }

        // Integer division truncates to complete columns, e.g. 10 / 3 * 3 = 9.
        int fullColumnsLenght = stacksCount / gridContentsSettings.ColumnHeight * gridContentsSettings.ColumnHeight;
        return stacksCount % gridContentsSettings.ColumnHeight == 0 ? fullColumnsLenght : fullColumnsLenght + gridContentsSettings.ColumnHeight;
    }

    private int GetCurrentlyVisibleInventorySlotsCount()
    {
        int visibleSlotsCount = 0;

        foreach (InventoryConsumableSlot inventorySlot in inventoryItemStackSlots)
        {
            // activeSelf ignores the parents' state, so this counts the slots this view has
            // switched on.
            if (inventorySlot.gameObject.activeSelf)
            {
                visibleSlotsCount++;
            }
        }

        return visibleSlotsCount;
    }

    private void SetupInventoryStackViews(List<InventoryItemStack<ConsumableItem>> itemStacks, ConsumableConfiguration consumableConfiguration)
    {
        int itemsCount = itemStacks.Count;
        int requiredSlotsCount = GetInventorySlotsCount(itemsCount);

        int i = 0;
        // i is declared outside the loop so that DisableSlotsRange starts right after the last
        // slot used.
        for (; i < requiredSlotsCount; i++)
        {
            InventoryConsumableSlot inventorySlot = GetInventorySlot(i);
            inventorySlot.gameObject.SetActive(true);

            if (i < itemsCount)
            {
                // The limit is looked up by the item's name in the consumable configuration.
                inventorySlot.ShowItem(itemStacks[i], consumableConfiguration.GetItemLimit(itemStacks[i].Item.Name));
            }
            else
            {
                // Indices past the last stack are padding cells that fill out the column and are
                // shown empty.
                inventorySlot.HideItem();
            }

            // Runs after ShowItem or HideItem so that IsEmpty already reflects the new content.
            if (makeTransparentEmptySlots)
            {
                inventorySlot.UpdateSlotAvailability();
            }
        }

        DisableSlotsRange(i);
    }

    private void DisableSlotsRange(int startIndex)
    {
        // Does nothing when no slots exist beyond startIndex.
        if (startIndex < inventoryItemStackSlots.Count)
        {
            for (int i = startIndex; i < inventoryItemStackSlots.Count; i++)
            {
                InventoryConsumableSlot slot = inventoryItemStackSlots[i];
                slot.gameObject.SetActive(false);
            }
        }
    }

    InventoryConsumableSlot GetInventorySlot(int index)
    {
        // Indices are requested in ascending order, so an index past the end always equals the
        // current count and the new slot is appended at exactly that position.
        if (index < inventoryItemStackSlots.Count)
        {
            return inventoryItemStackSlots[index];
        }
        return CreateInventorySlot();
    }

    InventoryConsumableSlot CreateInventorySlot()
    {
        // Instantiates the prefab under viewsPivot.
        GameObject itemViewObject = NGUITools.AddChild(this.viewsPivot.gameObject, inventorySlotPrefab);
        InventoryConsumableSlot itemView = itemViewObject.GetComponent<InventoryConsumableSlot>();
        itemViewObject.SetWidgetParent(this.viewsPivot.gameObject);
        itemViewObject.transform.Reset();
        AddBadgeSlot(itemView);
        return itemView;
    }

    private void AddBadgeSlot(InventoryConsumableSlot inventorySlot)
    {
        // The name uses the index the slot is about to take, e.g. the fourth slot becomes "03
        // InventorySlot".
        inventorySlot.name = string.Format(INVENTORY_SLOT_NAME_TEMPLATE, GetValueWithPrefix(inventoryItemStackSlots.Count));
        this.inventoryItemStackSlots.Add(inventorySlot);
        inventorySlot.ItemSelected += InventorySlot_ItemSelected;
    }

    private string GetValueWithPrefix(int index)
    {
        // Indices 0 to 9 get one leading zero, e.g. 7 gives "07" and 12 gives "12", so names up to
        // 99 have two digits.
        const string VALUE_WITH_PREFIX_TEMPLATE = "0{0}";

        if (index < 10)
        {
            return string.Format(VALUE_WITH_PREFIX_TEMPLATE, index);
        }
        return index.ToString();
    }

    private void SetupDragging()
    {
        this.layout.Reposition();
        // Scrolls back to the start after the layout changes.
        this.scrollView.SetDragAmount(0f, 0f, false);
        // Scrolling is only enabled when the pivot has more children than MinVisibleCells.
        // childCount includes deactivated slots.
        this.scrollView.enabled = this.viewsPivot.childCount > gridContentsSettings.MinVisibleCells;
    }

    void InventorySlot_ItemSelected(ConsumableItem item)
    {
        OnItemSelected(item);
    }

    void OnItemSelected(ConsumableItem item)
    {
        if (ConsumableSelected != null)
        {
            ConsumableSelected(item);
        }
    }
}
