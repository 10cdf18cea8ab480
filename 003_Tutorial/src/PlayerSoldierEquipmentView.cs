using System;
using Dranera.Troopers.Common;

/// <summary>
/// Shows the player's soldier's equipment, plays the changes of single slots and reports a tap on
/// a slot.
/// </summary>
public sealed class PlayerSoldierEquipmentView : SoldierEquipmentView
{
    /// <summary>
    /// Occurs when the player taps a slot, with the class of the items that the slot holds.
    /// </summary>
    public event Action<EquipmentItemClass> SlotSelected;

    private void Awake()
    {
        foreach (SoldierEquipmentSlotView slot in Slots)
        {
            slot.Click += Slot_Click;
        }
    }

    public void SetEquipmentItem(PlayerEquipmentItemFittingRoom itemFittingRoom)
    {
        GetSlot(itemFittingRoom.Item.Class).ShowItem(itemFittingRoom, true);
    }

    public void UpgradeEquipmentItem(PlayerEquipmentItemFittingRoom itemFittingRoom)
    {
        GetSlot(itemFittingRoom.Item.Class).ShowItem(itemFittingRoom, true);
    }

    public void RemoveEquipmentItem(EquipmentItem item)
    {
        GetSlot(item.Class).HideItem(true);
    }

    private void Slot_Click(SoldierEquipmentSlotView slot)
    {
        var handler = SlotSelected;

        if (handler != null)
        {
            handler(slot.EquipmentItemClass);
        }
    }
}
