/*
 * Holds at most one EquipmentItem for a single equipment class. Only derived classes can set the
 * item, and HasEquipment is true whenever it is non-null. The price for removing the item comes
 * from the equipment configuration read at construction.
 */
using System;

using Dranera.Troopers.Common;

public class SoldierEquipmentSlot
{
    private readonly EquipmentConfiguration cfg;

    public SoldierEquipmentSlot(EquipmentItemClass equipmentItemClass)
    {
        GameConfigProvider gameConfigProvider = new GameConfigProvider();
        this.cfg = gameConfigProvider.EquipmentConfiguration;
        this.EquipmentClass = equipmentItemClass;
    }

    public EquipmentItemClass EquipmentClass { get; private set; }

    public bool HasEquipment
    {
        get { return this.Equipment != null; }
    }

    public EquipmentItem Equipment { get; protected set; }

    /// <summary>
    /// Throws when the slot is empty, so callers should check HasEquipment first.
    /// </summary>
    public Price GetRemoveItemPrice()
    {
        if (this.HasEquipment)
        {
            return this.cfg.GetItemRemovePrice(this.Equipment);
        }

        throw new InvalidOperationException(string.Format("Cannot remove equipment from the slot {0}, because slot is empty.", this.EquipmentClass));
    }
}
