/*
 * Binds a player soldier's equipment to its view and keeps the view current. ShowView drops the
 * previous equipment's handlers and subscribes to the new equipment's set, removed and upgraded
 * events and to inventory updates, then shows a wardrobe built with the workshop. Each equipment
 * event rebuilds the wardrobe before passing the one changed item to the view, while inventory
 * updates only refresh it. Reset drops both kinds of subscription and hides the items. Picking a
 * slot opens the workshop on that item class.
 */
using Dranera.Troopers.Common;

public sealed class PlayerSoldierEquipmentPresenter
{
    private readonly PlayerSoldierEquipmentView soldierEquipmentView;
    private readonly EquipmentWorkshopAccessView workshopAccessView;
    private readonly EquipmentWorkshopView workshopView;
    private readonly EquipmentWorkshop workshop;
    private readonly IInventoryReadAccess<EquipmentItem> equipmentInventory;

    private PlayerSoldierEquipment soldierEquipment;

    public PlayerSoldierEquipmentPresenter(
        PlayerSoldierEquipmentView soldierEquipmentView,
        EquipmentWorkshopAccessView workshopAccessView,
        EquipmentWorkshopView workshopView,
        IInventoryReadAccess<EquipmentItem> equipmentInventory,
        EquipmentWorkshop workshop)
    {
        this.soldierEquipmentView = soldierEquipmentView;
        this.workshopAccessView = workshopAccessView;
        this.workshopView = workshopView;
        this.equipmentInventory = equipmentInventory;
        this.workshop = workshop;
        // Subscribed once for the presenter's lifetime, unlike the equipment and inventory
        // handlers, which are added in ShowView and removed in Reset.
        soldierEquipmentView.SlotSelected += SoldierEquipmentView_SlotSelected;
    }

    public void ShowView(PlayerSoldierEquipment equipment)
    {
        AssertUtils.NotNull(equipment, "equipment");

        // Handlers of a previously shown soldier's equipment are removed first, so that soldier's
        // changes no longer reach this view.
        ResetEquipment();
        SetEquipment(equipment);
        soldierEquipmentView.Show(new PlayerSoldierWardrobe(soldierEquipment, workshop));
        PopupManager.HidePopup<PopupEquipmentInfo>();
        // Paired with RemoveInventoryEventHandlers in Reset, so ShowView and Reset are expected to
        // alternate.
        AddInventoryEventHandlers();
    }

    public void Reset()
    {
        RemoveInventoryEventHandlers();
        ResetEquipment();
        soldierEquipmentView.HideEquipmentItems();
    }

    private void RefreshView()
    {
        soldierEquipmentView.Refresh();
    }

    private void AddInventoryEventHandlers()
    {
        equipmentInventory.InventoryUpdated += EquipmentInventory_Updated;
    }

    private void RemoveInventoryEventHandlers()
    {
        equipmentInventory.InventoryUpdated -= EquipmentInventory_Updated;
    }

    private void SetEquipment(PlayerSoldierEquipment equipment)
    {
        soldierEquipment = equipment;

        soldierEquipment.EquipmentSet += Equipment_Set;
        soldierEquipment.EquipmentRemoved += Equipment_Removed;
        soldierEquipment.EquipmentUpgraded += Equipment_Upgraded;
    }

    private void ResetEquipment()
    {
        // soldierEquipment is null before the first ShowView and after Reset, so the unsubscribe
        // step is skipped then.
        if (soldierEquipment != null)
        {
            soldierEquipment.EquipmentSet -= Equipment_Set;
            soldierEquipment.EquipmentRemoved -= Equipment_Removed;
            soldierEquipment.EquipmentUpgraded -= Equipment_Upgraded;
            soldierEquipment = null;
        }
    }

    private void EquipmentInventory_Updated()
    {
        RefreshView();
    }

    private void Equipment_Set(EquipmentItem item)
    {
        // The wardrobe is rebuilt before the single item is set, so the slot change lands on a
        // wardrobe that already reflects the new equipment.
        var itemFittingRoom = new PlayerEquipmentItemFittingRoom(item, soldierEquipment, workshop, true);

        soldierEquipmentView.Show(new PlayerSoldierWardrobe(soldierEquipment, workshop));
        soldierEquipmentView.SetEquipmentItem(itemFittingRoom);
    }

    private void Equipment_Removed(EquipmentItem item)
    {
        soldierEquipmentView.Show(new PlayerSoldierWardrobe(soldierEquipment, workshop));
        soldierEquipmentView.RemoveEquipmentItem(item);
    }

    private void Equipment_Upgraded(EquipmentItem item)
    {
        var itemFittingRoom = new PlayerEquipmentItemFittingRoom(item, soldierEquipment, workshop, true);

        soldierEquipmentView.Show(new PlayerSoldierWardrobe(soldierEquipment, workshop));
        soldierEquipmentView.UpgradeEquipmentItem(itemFittingRoom);
    }

    private void SoldierEquipmentView_SlotSelected(EquipmentItemClass itemClass)
    {
        workshopAccessView.ShowView();
        workshopView.ShowEquipment(itemClass);
    }
}
