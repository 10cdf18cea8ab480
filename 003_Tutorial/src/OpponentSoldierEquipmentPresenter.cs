/// <summary>
/// Shows a soldier's equipment read-only. ShowView wraps the given equipment in a SoldierWardrobe
/// for the view and closes any open equipment info popup, while Reset hides the item views.
/// </summary>
public class OpponentSoldierEquipmentPresenter
{
    private readonly SoldierEquipmentView soldierEquipmentView;

    private ISoldierEquipment soldierEquipment;

    public OpponentSoldierEquipmentPresenter(SoldierEquipmentView soldierEquipmentView)
    {
        this.soldierEquipmentView = soldierEquipmentView;
    }

    public void ShowView(ISoldierEquipment equipment)
    {
        // Null equipment is rejected here, before it is stored or shown.
        AssertUtils.NotNull(equipment, "equipment");

        soldierEquipment = equipment;
        soldierEquipmentView.Show(new SoldierWardrobe(soldierEquipment));
        PopupManager.HidePopup<PopupEquipmentInfo>();
    }

    public void Reset()
    {
        soldierEquipmentView.HideEquipmentItems();
    }

    private void RefreshView()
    {
        soldierEquipmentView.Refresh();
    }

    private void EquipmentInventory_Updated()
    {
        RefreshView();
    }
}
