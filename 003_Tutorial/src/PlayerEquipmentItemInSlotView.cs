/*
 * A slot view for equipment shown to the player. After the base setup it keeps the fitting room as
 * its player-specific subtype and fills an upgrade progress bar from salvaged versus required item
 * counts. On click it also opens the equipment info popup for that item.
 */
using UnityEngine;

public sealed class PlayerEquipmentItemInSlotView : EquipmentItemInSlotView
{
    private const string EQUIPMENT_ITEM_UPGRADE_STATUS_TEXT_MASK = "{0}/";
    
    [SerializeField]
    private UIUpgradableProgressbar itemUpgradeStatus;
    
    private PlayerEquipmentItemFittingRoom itemFittingRoom;

    public override void Setup(EquipmentItemFittingRoom itemFittingRoom)
    {
        base.Setup(itemFittingRoom);
        // The cast throws InvalidCastException if a fitting room of another subtype is passed,
        // after the base setup has already run.
        this.itemFittingRoom = (PlayerEquipmentItemFittingRoom)itemFittingRoom;

        this.SetupUpgradeStatus();
    }

    private void SetupUpgradeStatus()
    {
        // The bar is hidden for items the player does not own and for items already at max level.
        // Its values are still set either way.
        this.itemUpgradeStatus.gameObject.SetActive(this.itemFittingRoom.IsItemBelongsToPlayer && !this.itemFittingRoom.Item.HasMaxLevel);
        this.itemUpgradeStatus.SetValue(
            this.itemFittingRoom.SalvagedItemsCount, 
            this.itemFittingRoom.Item.UpgradeItemsCount, 
            this.GetItemUpgradeStatusTextMask(
                this.itemFittingRoom.Item.UpgradeItemsCount));
    }

    private string GetItemUpgradeStatusTextMask(int upgradeItemsCount)
    {
        // For example, 5 gives "{0}/5": a format string whose {0} placeholder is left open for the
        // current count.
        return PlayerEquipmentItemInSlotView.EQUIPMENT_ITEM_UPGRADE_STATUS_TEXT_MASK + upgradeItemsCount;
    }

    protected override void Button_Click()
    {
        base.Button_Click();

        PopupManager.ShowEquipmentInfo(this.itemFittingRoom);
    }
}
