/*
 * Fills the parameter area of the equipment details: the item view, a set icon highlight when the
 * equipped item completes its set, upgrade progress, rarity name and color, class name and set
 * size. Setup reads everything from the fitting room and its item on each call, so it can be
 * repeated after an upgrade.
 */
using Dranera.Troopers.Common;

using UnityEngine;

public sealed class EquipmentParametersView : MonoBehaviour
{
    /// <summary>
    /// Prefix of the progress text format, with the required count appended. A required count of 3
    /// gives "{0}/3", leaving the slot for the current progress.
    /// </summary>
    private const string EQUIPMENT_ITEM_UPGRADE_STATUS_TEXT_MASK = "{0}/";

    [SerializeField]
    private EquipmentItemView itemView;

    [SerializeField]
    private UIUpgradableProgressbar itemUpgradeStatus;

    [SerializeField]
    private UILabel typeLabel;

    [SerializeField]
    private UILabel rarityLabel;

    [SerializeField]
    private UILabel setSizeLabel;

    [SerializeField]
    private UIWidget equipmentRarityHighliht;

    public void Setup(EquipmentItemFittingRoom itemFittingRoom)
    {
        var item = itemFittingRoom.Item;

        itemView.Setup(item);

        if (itemFittingRoom.IsCompleteSet)
        {
            itemView.HighlightSetIcon();
        }

        SetupUpgradeStatus(itemFittingRoom);
        SetupRarityInfo(item);
        SetupClassInfo(item);
        SetupSetInfo(item.GetEquipmentSetInfo());
    }

    private void SetupUpgradeStatus(EquipmentItemFittingRoom itemFittingRoom)
    {
        // Progress is only shown for an owned, equipped item below max level; otherwise the bar is
        // hidden and SalvagedItemsCount is not read.
        bool shouldSetup = itemFittingRoom.IsItemBelongsToPlayer
            && itemFittingRoom.IsItemEquipped
            && !itemFittingRoom.Item.HasMaxLevel;

        itemUpgradeStatus.gameObject.SetActive(shouldSetup);

        if (shouldSetup)
        {
            var progress = itemFittingRoom.SalvagedItemsCount;
            var requiredSalvagedItemsCount = itemFittingRoom.Item.UpgradeItemsCount;
            var progressTextMask = GetItemUpgradeStatusTextMask(requiredSalvagedItemsCount);

            itemUpgradeStatus.SetValue(progress, requiredSalvagedItemsCount, progressTextMask);
        }
    }

    private string GetItemUpgradeStatusTextMask(int upgradeItemsCount)
    {
        return EQUIPMENT_ITEM_UPGRADE_STATUS_TEXT_MASK + upgradeItemsCount;
    }

    private void SetupSetInfo(EquipmentSetInfo setInfo)
    {
        setSizeLabel.text = setInfo.Size.ToString();
    }

    private void SetupClassInfo(EquipmentItem item)
    {
        typeLabel.text = EquipmentLocUtils.GetLocalizedName(item.Class);
    }

    private void SetupRarityInfo(EquipmentItem item)
    {
        rarityLabel.text = RarityLocUtils.GetLocalizedName(item.Rarity);
        equipmentRarityHighliht.color = RarityUtils.GetInventoryColorDark(item.Rarity);
    }
}
