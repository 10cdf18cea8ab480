using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using UnityEngine;

/// <summary>
/// Shows a soldier's equipment: the item of each slot, as the soldier's wardrobe gives it.
/// </summary>
public class SoldierEquipmentView : MonoBehaviour
{
    [Tooltip("Slots of the soldier's equipment, one for each equipment item class.")]
    [SerializeField]
    private SoldierEquipmentSlotView[] slots;

    private SoldierWardrobe wardrobe;

    protected IEnumerable<SoldierEquipmentSlotView> Slots
    {
        get { return slots; }
    }

    public void Show(SoldierWardrobe wardrobe)
    {
        AssertUtils.NotNull(wardrobe, "wardrobe");

        this.wardrobe = wardrobe;
        Refresh();
    }

    /// <summary>
    /// Shows the slots again from the wardrobe, which follows the soldier's current equipment.
    /// </summary>
    public void Refresh()
    {
        foreach (SoldierEquipmentSlotView slot in slots)
        {
            EquipmentItemFittingRoom itemFittingRoom = wardrobe.GetItemFittingRoom(slot.EquipmentItemClass);

            if (itemFittingRoom != null)
            {
                slot.ShowItem(itemFittingRoom);
            }
            else
            {
                slot.HideItem();
            }
        }
    }

    public void HideEquipmentItems()
    {
        foreach (SoldierEquipmentSlotView slot in slots)
        {
            slot.HideItem();
        }
    }

    protected SoldierEquipmentSlotView GetSlot(EquipmentItemClass itemClass)
    {
        return slots.First(slot => slot.EquipmentItemClass == itemClass);
    }
}
