using Dranera.Troopers.Common;

/// <summary>
/// A soldier's equipped items as the equipment view shows them: a fitting room for the item in
/// each slot, which only shows the item.
/// </summary>
public class SoldierWardrobe
{
    private readonly ISoldierEquipment soldierEquipment;

    public SoldierWardrobe(ISoldierEquipment soldierEquipment)
    {
        AssertUtils.NotNull(soldierEquipment, "soldierEquipment");

        this.soldierEquipment = soldierEquipment;
    }

    /// <summary>
    /// Gets the fitting room of the item in the slot of the class; null when the slot is empty.
    /// </summary>
    public EquipmentItemFittingRoom GetItemFittingRoom(EquipmentItemClass itemClass)
    {
        if (!soldierEquipment.HasEquipment(itemClass))
        {
            return null;
        }

        return CreateItemFittingRoom(soldierEquipment.GetEquipment(itemClass));
    }

    protected virtual EquipmentItemFittingRoom CreateItemFittingRoom(EquipmentItem equippedItem)
    {
        return new EquipmentItemFittingRoom(equippedItem, soldierEquipment, true);
    }
}
