/*
 * Connects the workshop view to one soldier's equipment and to the inventory. ShowView first
 * detaches from any previous soldier, then subscribes to the new soldier's equipment events and to
 * inventory updates, and opens the view at the root group. Any of those events refreshes the view.
 * Selecting an item opens an info popup built from a fitting room for the current soldier. A
 * strong press tries to equip the item at once, or shows a hint explaining why it cannot. Reset
 * drops the soldier and inventory subscriptions, but not the view subscriptions made in the
 * constructor.
 */
using UnityEngine;
using Dranera.Unity;
using Dranera.Unity.UI;
using Dranera.Unity.UI.Extensions;
using Dranera.Troopers.Common;

public sealed class PlayerWorkshopPresenter
{
    private readonly EquipmentWorkshopView view;
    private readonly EquipmentGrouping equipmentGrouping;
    private readonly IInventoryReadAccess<EquipmentItem> equipmentInventory;
    private readonly EquipmentWorkshop workshop;
    /// <summary>
    /// Null before the first ShowView and after Reset.
    /// </summary>
    private PlayerSoldierEquipment soldierEquipment;

    public PlayerWorkshopPresenter(EquipmentWorkshopView view,
                                         EquipmentGrouping equipmentGrouping,
                                         IInventoryReadAccess<EquipmentItem> equipmentInventory,
                                         EquipmentWorkshop workshop)
    {
        this.view = view;
        this.equipmentGrouping = equipmentGrouping;
        this.equipmentInventory = equipmentInventory;
        this.workshop = workshop;

        view.EquipmentItemSelected += View_EquipmentItemSelected;
        view.EquipmentStrongPressed += View_EquipmentStrongPressed;
    }

    public void ShowView(PlayerSoldierEquipment soldierEquipment)
    {
        // Reset runs first so that calling ShowView again does not add a second set of handlers,
        // which would refresh the view twice per event.
        Reset();
        SetEquipment(soldierEquipment);
        AddInventoryEventHandlers();
        // The root group is loaded last, after the subscriptions are in place.
        ResetEquipmentFilters();
    }

    public void Reset()
    {
        RemoveInventoryEventHandlers();
        ResetEquipment();
    }

    private void ResetEquipmentFilters()
    {
        // No filters are passed; the group that comes back is handed to the view as the root of
        // all items.
        EquipmentGroup allItemsGroup = equipmentGrouping.GetEquipmentGroup(new IEquipmentFilter[0]);
        view.SetAllItemsGroup(allItemsGroup);
    }

    private void SetEquipment(PlayerSoldierEquipment equipment)
    {
        soldierEquipment = equipment;
        soldierEquipment.EquipmentSet += Equipment_Changed;
        soldierEquipment.EquipmentRemoved += Equipment_Changed;
        soldierEquipment.EquipmentUpgraded += Equipment_Changed;
    }

    private void ResetEquipment()
    {
        // Guards the first call, when no soldier has been set yet.
        if (soldierEquipment != null)
        {
            soldierEquipment.EquipmentSet -= Equipment_Changed;
            soldierEquipment.EquipmentRemoved -= Equipment_Changed;
            soldierEquipment.EquipmentUpgraded -= Equipment_Changed;
            soldierEquipment = null;
        }
    }

    private void AddInventoryEventHandlers()
    {
        equipmentInventory.InventoryUpdated += EquipmentInventory_Updated;
    }

    private void RemoveInventoryEventHandlers()
    {
        equipmentInventory.InventoryUpdated -= EquipmentInventory_Updated;
    }

    private void RefreshView()
    {
        view.Refresh();
    }

    private void ShowSoldierEquipmentInfo(EquipmentItem equipmentItem)
    {
        var equipmentItemFittingRoom = new PlayerEquipmentItemFittingRoom(equipmentItem, soldierEquipment, workshop, false);
        PopupManager.ShowEquipmentInfo(equipmentItemFittingRoom);
    }

    private void SetEquipmentItem(EquipmentItem equipmentItem)
    {
    }

    private void View_EquipmentItemSelected(EquipmentItem equipmentItem)
    {
        ShowSoldierEquipmentInfo(equipmentItem);
    }

    private void View_EquipmentStrongPressed(EquipmentItem equipmentItem)
    {
        var equipmentItemFittingRoom = new PlayerEquipmentItemFittingRoom(equipmentItem, soldierEquipment, workshop, false);
        // Equipping is tried first. Failing that, the two known reasons are checked in order, and
        // any other refusal is logged as an error.
        if (equipmentItemFittingRoom.CanEquipItem)
        {
            // The equip sound plays before the item is set.
            PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.EquipTone);
            equipmentItemFittingRoom.SetItem();
        }
        else if (equipmentItemFittingRoom.IsSlotEquipped)
        {
            ShowSlotAlreadyEquippedHint();
        }
        else if (equipmentItemFittingRoom.IsRequiredHigherSoldierRarity)
        {
            ShowRequireHigherSoldierRarityHint(equipmentItem);
        }
        else
        {
            Logger.LogError("Invalid inability set equipment handler.", "UI");
        }
    }

    private void ShowSlotAlreadyEquippedHint()
    {
        string hint = HintLocUtils.GetSlotAlreadyEquippedHint();
        Singleton<UIHintController>.Instance.ShowHint(hint, (Color)Constants.Colors.WHITE);
    }

    private void ShowRequireHigherSoldierRarityHint(EquipmentItem equipmentItem)
    {
        string hint = HintLocUtils.GetRequireHigherSoldierRarityHint(equipmentItem);
        Singleton<UIHintController>.Instance.ShowHint(hint, (Color)Constants.Colors.WHITE);
    }

    private void EquipmentInventory_Updated()
    {
        RefreshView();
    }

    /// <summary>
    /// The changed item is ignored; set, removed and upgraded events all trigger one full refresh.
    /// </summary>
    private void Equipment_Changed(EquipmentItem item)
    {
        RefreshView();
    }
}
