/*
 * Describes what may be done with one equipment item for a soldier, and performs it. This base
 * answers every permission with false, gives free zero prices, does nothing on each action and
 * returns an empty upgradable list, so a view built on it shows no action controls.
 * PlayerEquipmentItemFittingRoom overrides these with real checks. Only IsSlotEquipped and
 * IsCompleteSet use the soldier equipment given to the constructor.
 */
using Dranera.Troopers.Common;

using System.Collections.Generic;

public class EquipmentItemFittingRoom
{
    private readonly ISoldierEquipment soldierEquipment;

    public EquipmentItemFittingRoom(EquipmentItem item, ISoldierEquipment soldierEquipment, bool isItemEquipped)
    {
        this.soldierEquipment = soldierEquipment;
        IsItemEquipped = isItemEquipped;
        Item = item;
    }

    public EquipmentItem Item { get; private set; }

    public bool IsItemEquipped { get; private set; }
    
    public bool IsSlotEquipped
    {
        get { return soldierEquipment.HasEquipment(Item.Class); }
    }

    public bool IsCompleteSet
    {
        // The set check only runs when the item is equipped, so an unequipped item never reports a
        // complete set.
        get { return IsItemEquipped && soldierEquipment.IsSetCompleted(Item); }
    }

    public virtual bool IsItemForRemovalFromSlot
    {
        get { return false; }
    }

    public virtual bool IsItemBelongsToPlayer
    {
        get { return false; }
    }

    public virtual bool CanEquipItem
    {
        get { return false; }
    }

    public virtual bool IsRequiredHigherSoldierRarity
    {
        get { return false; }
    }

    public virtual bool IsItemForSetToSlot
    {
        get { return false; }
    }

    public virtual bool IsItemForUpgrade
    {
        get { return false; }
    }

    public virtual int SalvagedItemsCount
    {
        get { return 0; }
    }

    public virtual bool IsItemForSalvage
    {
        get { return false; }
    }

    public virtual Price GetRemovePrice()
    {
        return new Price(PriceType.Free, 0);
    }

    public virtual Price GetUpgradePrice()
    {
        return new Price(PriceType.Free, 0);
    }

    public virtual void SetItem()
    {
    }

    public virtual void RemoveItem()
    {
    }

    /// <summary>
    /// Returns the same instance, so a caller that re-runs Setup with the result sees no change.
    /// </summary>
    public virtual EquipmentItemFittingRoom UpgradeItem()
    {
        return this;
    }

    public virtual void SalvageItem()
    {
    }

    public virtual List<SoldierAbilityName> GetEquipmentItemUpgradableAbilities()
    {
        return new List<SoldierAbilityName>();
    }
}
