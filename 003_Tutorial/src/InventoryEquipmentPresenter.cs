/*
 * Connects the equipment workshop view to the equipment inventory for display only. ShowView gives
 * the view a group built with an empty filter array, then subscribes to inventory updates and to
 * item selection. Inventory updates call view.Refresh, and a selection opens an equipment info
 * popup for the item wrapped in a PlayerEquipmentItemFittingRoom. Because the subscriptions are
 * added with += and removed only by Reset, calls must alternate ShowView, Reset, ShowView; two
 * ShowView calls in a row make each event run its handler twice.
 */
using UnityEngine;
using Dranera.PocketStrike;
using Dranera.Troopers.Common;
using Dranera.Troopers.Client;
using Dranera.Troopers.Client.Logic;

public class InventoryEquipmentPresenter
{
    readonly EquipmentWorkshopView view;
    readonly EquipmentGrouping equipmentGrouping;
    private readonly IInventoryReadAccess<EquipmentItem> equipmentInventory;

    public InventoryEquipmentPresenter(EquipmentWorkshopView view, EquipmentGrouping equipmentGrouping, IInventoryReadAccess<EquipmentItem> equipmentInventory)
    {
        this.view = view;
        this.equipmentGrouping = equipmentGrouping;
        this.equipmentInventory = equipmentInventory;
    }

    /// <summary>
    /// Each call adds a selection handler and an inventory handler; Reset removes both.
    /// </summary>
    public void ShowView()
    {
        // Passing no filters produces the group that is handed to SetAllItemsGroup.
        var allItemsGroup = equipmentGrouping.GetEquipmentGroup(new IEquipmentFilter[0]);
        view.SetAllItemsGroup(allItemsGroup);
        AddInventoryEventHandlers();
        view.EquipmentItemSelected += View_EquipmentItemSelected1;
    }

    /// <summary>
    /// Undoes the inventory and selection subscriptions made in ShowView so a hidden popup stops
    /// refreshing the view.
    /// </summary>
    public void Reset()
    {
        RemoveInventoryEventHandlers();
        view.EquipmentItemSelected -= View_EquipmentItemSelected1;
    }

    private void AddInventoryEventHandlers()
    {
        this.equipmentInventory.InventoryUpdated += EquipmentInventory_Updated;
    }

    private void RemoveInventoryEventHandlers()
    {
        this.equipmentInventory.InventoryUpdated -= EquipmentInventory_Updated;
    }

    private void ShowSoldierEquipmentInfo(EquipmentItem equipmentItem)
    {
        // The popup receives a fitting-room wrapper around the raw inventory item rather than the
        // item itself.
        var playerEquipmentItem = new PlayerEquipmentItemFittingRoom(equipmentItem, false);
        PopupManager.ShowEquipmentInfo(playerEquipmentItem);
    }

    /// <summary>
    /// Runs for every inventory change between ShowView and Reset.
    /// </summary>
    void EquipmentInventory_Updated()
    {
        view.Refresh();
    }

    void View_EquipmentItemSelected1(EquipmentItem equipmentItem)
    {
        ShowSoldierEquipmentInfo(equipmentItem);
    }
}
