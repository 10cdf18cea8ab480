/*
 * Lays out medal representations in a scrollable grid of reusable slots, one slot per
 * representation with no padding cells. ShowMedals toggles the empty label. It then redraws
 * through UIRedraw, with layout and scroll reset, when the number of representations differs from
 * the number of active slots, and otherwise refills the slots in place. Slots are created from the
 * prefab on demand, kept in inventoryItemStackSlots, and deactivated rather than destroyed when
 * not needed. Each slot's selection is forwarded through MedalSelected.
 */
using FS;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Dranera.PocketStrike.Resources;
using Dranera.Troopers.Client;

public class InventoryMedalsView : MonoBehaviour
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
    [Tooltip("Label shown when inventory with medals is empty.")]
    private GameObject emptyLabelRoot;

    /// <summary>
    /// Every slot ever created, in creation order; a slot's list index is the index of the
    /// representation it shows.
    /// </summary>
    List<InventoryMedalSlot> inventoryItemStackSlots = new List<InventoryMedalSlot>();

    public event Action<Medal> MedalSelected;

    public void ShowMedals(IEnumerable<InventoryMedalRepresentationData> medalsRepresentations)
    {
        // medalsRepresentations is enumerated separately here, in IsNeedRedrawView, and again by
        // ToList.
        if (!medalsRepresentations.Any())
        {
            this.emptyLabelRoot.SetActive(true);
        }
        else
        {
            emptyLabelRoot.SetActive(false);
        }

        if (IsNeedRedrawView(medalsRepresentations))
        {
            Redraw(medalsRepresentations);
        }
        else
        {
            SetupInventoryStackViews(medalsRepresentations.ToList());
        }
    }

    private bool IsNeedRedrawView(IEnumerable<InventoryMedalRepresentationData> medalsRepresentations)
    {
        int currentInventorySlotsCount = this.GetCurrentlyVisibleInventorySlotsCount();
        // There is no rounding to columns: 5 medals need exactly 5 active slots, so any change in
        // the medal count causes a full redraw.
        return currentInventorySlotsCount != medalsRepresentations.Count();
    }

    private void Redraw(IEnumerable<InventoryMedalRepresentationData> medalsRepresentations)
    {
        Action redraw = () =>
        {
            // The captured sequence is enumerated when the redraw callback runs, not when Redraw
            // is called.
            SetupInventoryStackViews(medalsRepresentations.ToList());
            SetupDragging();
        };

        viewRedraw.Redraw(redraw);
    }

    private int GetCurrentlyVisibleInventorySlotsCount()
    {
        int visibleSlotsCount = 0;

        foreach (InventoryMedalSlot inventorySlot in inventoryItemStackSlots)
        {
            if (inventorySlot.gameObject.activeSelf)
            {
                visibleSlotsCount++;
            }
        }

        return visibleSlotsCount;
    }

    void SetupInventoryStackViews(List<InventoryMedalRepresentationData> medalsRepresentations)
    {
        for (int i = 0; i < medalsRepresentations.Count; i++)
        {
            // Indices are requested in order, so a missing slot is created and appended at exactly
            // index i.
            var inventorySlot = GetInventorySlot(i);
            inventorySlot.gameObject.SetActive(true);
            inventorySlot.ShowItem(medalsRepresentations[i]);
        }

        // Slots from the first unused index onward are switched off, e.g. going from 6 medals to 4
        // deactivates slots 4 and 5.
        DisableSlotsRange(medalsRepresentations.Count);
    }

    private void DisableSlotsRange(int startIndex)
    {
        if (startIndex < inventoryItemStackSlots.Count)
        {
            for (int i = startIndex; i < inventoryItemStackSlots.Count; i++)
            {
                InventoryMedalSlot slot = inventoryItemStackSlots[i];
                slot.gameObject.SetActive(false);
            }
        }
    }

    InventoryMedalSlot GetInventorySlot(int index)
    {
        if (index < inventoryItemStackSlots.Count)
        {
            return inventoryItemStackSlots[index];
        }
        return CreateInventorySlot();
    }

    InventoryMedalSlot CreateInventorySlot()
    {
        GameObject itemViewObject = NGUITools.AddChild(this.viewsPivot.gameObject, this.inventorySlotPrefab);
        InventoryMedalSlot itemView = itemViewObject.GetComponent<InventoryMedalSlot>();
        itemViewObject.SetWidgetParent(this.viewsPivot.gameObject);
        itemViewObject.transform.Reset();
        AddBadgeSlot(itemView);
        return itemView;
    }

    private void AddBadgeSlot(InventoryMedalSlot inventorySlot)
    {
        // The name uses the index the slot is about to take, e.g. the first slot becomes "00
        // InventorySlot".
        inventorySlot.name = string.Format(INVENTORY_SLOT_NAME_TEMPLATE, GetValueWithPrefix(inventoryItemStackSlots.Count));
        this.inventoryItemStackSlots.Add(inventorySlot);
        inventorySlot.ItemSelected += InventorySlot_ItemSelected;
    }

    private string GetValueWithPrefix(int index)
    {
        // Indices 0 to 9 get one leading zero, so names up to 99 have two digits.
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
        this.scrollView.SetDragAmount(0f, 0f, false);
        // childCount includes deactivated slots, so slots hidden after a shrink still count toward
        // enabling scrolling.
        this.scrollView.enabled = this.viewsPivot.childCount > gridContentsSettings.MinVisibleCells;
    }

    void InventorySlot_ItemSelected(Medal item)
    {
        OnItemSelected(item);
    }

    void OnItemSelected(Medal item)
    {
        if (MedalSelected != null)
        {
            MedalSelected(item);
        }
    }
}
