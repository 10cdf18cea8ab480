/*
 * Player-side fitting room that decides each action from ownership, equip state, item level and
 * the count of matching level-zero copies in the workshop. It carries the action out on
 * PlayerSoldierEquipment or EquipmentWorkshop. Ownership means a soldier equipment was supplied;
 * the two-argument constructor passes null and builds a view-only room. Each action method
 * re-checks its own flag and throws InvalidOperationException when that flag does not hold.
 * Upgrading returns a new fitting room for the upgraded item rather than changing this one.
 */
using Dranera.Troopers.Common;

using System.Collections.Generic;
using System.Linq;

public sealed class PlayerEquipmentItemFittingRoom : EquipmentItemFittingRoom
{
    /// <summary>
    /// Kept as the player type for the SetEquipment, GetSlot and upgrade calls; the base class
    /// keeps its own copy behind the interface.
    /// </summary>
    private readonly PlayerSoldierEquipment soldierEquipment;

    private readonly EquipmentWorkshop workshop;

    private readonly EquipmentConfiguration cfg;

    public PlayerEquipmentItemFittingRoom(
        EquipmentItem item,
        PlayerSoldierEquipment soldierEquipment,
        EquipmentWorkshop workshop,
        bool isItemEquipped)
        : base(item, soldierEquipment, isItemEquipped)
    {
        this.soldierEquipment = soldierEquipment;
        this.workshop = workshop;

        // Every instance, including the one built after an upgrade, reads the equipment
        // configuration from a new GameConfigProvider.
        var cfgProvider = new GameConfigProvider();
        cfg = cfgProvider.EquipmentConfiguration;
    }

    public PlayerEquipmentItemFittingRoom(EquipmentItem item, bool isItemEquipped)
        : this(item, null, null, isItemEquipped)
    {
    }

    public override bool IsItemForRemovalFromSlot
    {
        get { return IsItemBelongsToPlayer && IsItemEquipped; }
    }

    public override bool IsItemForSetToSlot
    {
        get { return IsItemBelongsToPlayer && !IsItemEquipped; }
    }

    public override bool IsItemForUpgrade
    {
        get
        {
            // Requires at least UpgradeItemsCount spare copies. With UpgradeItemsCount 3, a
            // SalvagedItemsCount of 3 or more allows the upgrade and 2 does not.
            return IsItemBelongsToPlayer
                && IsItemEquipped
                && Item.UpgradeItemsCount <= SalvagedItemsCount
                && !Item.HasMaxLevel;
        }
    }

    public override int SalvagedItemsCount
    {
        get
        {
            // Counts workshop items with the same name and rarity at level 0. The full count is
            // returned for an owned item, and one fewer otherwise.
            System.Predicate<EquipmentItem> predicate = item =>
            {
                return item.Name == Item.Name
                    && item.Rarity == Item.Rarity
                    && item.Level == 0;
            };

            var count = workshop.GetCount(predicate);

            return IsItemBelongsToPlayer ? count : count - 1;
        }
    }

    public override bool IsItemForSalvage
    {
        // Only copies above level 0 can be salvaged; level-zero copies are the ones
        // SalvagedItemsCount counts.
        get { return IsItemBelongsToPlayer && !IsItemEquipped && Item.Level > 0; }
    }

    public override bool IsItemBelongsToPlayer
    {
        get { return soldierEquipment != null; }
    }

    public override bool CanEquipItem
    {
        // Equipping needs an empty slot for the item's class and a soldier rarity that allows the
        // item.
        get { return !IsSlotEquipped && !IsRequiredHigherSoldierRarity; }
    }

    public override bool IsRequiredHigherSoldierRarity
    {
        get { return !soldierEquipment.IsSoldierRarityAllowsEquip(Item); }
    }

    public override Price GetRemovePrice()
    {
        var soldierequipmentSlot = soldierEquipment.GetSlot(Item.Class);
        var price = soldierequipmentSlot.GetRemoveItemPrice();

        return price;
    }

    public override Price GetUpgradePrice()
    {
        return cfg.GetItemUpgradePrice(Item);
    }

    public override void SetItem()
    {
        if (IsItemForSetToSlot && CanEquipItem)
        {
            soldierEquipment.SetEquipment(Item);
        }
        else
        {
            string message = "Equipment item cannot be set to the slot because it's not intended to.";
            throw new System.InvalidOperationException(message);
        }
    }

    public override void RemoveItem()
    {
        if (IsItemForRemovalFromSlot)
        {
            soldierEquipment.RemoveEquipment(Item.Class);
        }
        else
        {
            string message = "Equipment item cannot be removed from the slot because it's not intended to.";
            throw new System.InvalidOperationException(message);
        }
    }

    public override EquipmentItemFittingRoom UpgradeItem()
    {
        if (IsItemForUpgrade)
        {
            // The soldier's slot is upgraded first. A new room is then built from the config's
            // upgraded copy of the pre-upgrade Item. IsItemForUpgrade already required ownership,
            // so GetUpgradedItemInfo takes its owned branch and marks the new room equipped.
            soldierEquipment.UpgradeEquipment(Item.Class);

            return GetUpgradedItemInfo();
        }
        else
        {
            string message = "Equipment item cannot be upgraded because it's not intended to.";
            throw new System.InvalidOperationException(message);
        }
    }

    public override void SalvageItem()
    {
        if (IsItemForSalvage)
        {
            workshop.SalvageItem(Item);
        }
        else
        {
            string message = "Equipment item cannot be salvaged because it's not intended to.";
            throw new System.InvalidOperationException(message);
        }
    }

    public override List<SoldierAbilityName> GetEquipmentItemUpgradableAbilities()
    {
        if (Item.HasMaxLevel)
        {
            return new List<SoldierAbilityName>();
        }

        var result = new List<SoldierAbilityName>();
        var upgradedItem = cfg.CreateUpgradedItem(Item);
        var upgradedItemAbilities = upgradedItem.Abilities;

        // An ability counts as upgradable when the upgraded item has an ability with the same name
        // whose localized full or short description differs. Abilities missing from the upgraded
        // item are left out.
        foreach (var itemAbility in Item.Abilities)
        {
            var upgradedItemAbility = upgradedItemAbilities.FirstOrDefault(item => item.Name == itemAbility.Name);

            if (upgradedItemAbility != null && IsAbilitiesDifferent(itemAbility, upgradedItemAbility))
            {
                result.Add(itemAbility.Name);
            }
        }

        return result;
    }

    private static bool IsAbilitiesDifferent(SoldierAbility first, SoldierAbility second)
    {
        return SoldierAbilitiesLocUtils.GetLocalizedDescription(first)
            != SoldierAbilitiesLocUtils.GetLocalizedDescription(second)
            || SoldierAbilitiesLocUtils.GetLocalizedShortDescription(first)
            != SoldierAbilitiesLocUtils.GetLocalizedShortDescription(second);
    }

    private PlayerEquipmentItemFittingRoom GetUpgradedItemInfo()
    {
        var upgradedItem = cfg.CreateUpgradedItem(Item);

        if (soldierEquipment == null)
        {
            return new PlayerEquipmentItemFittingRoom(upgradedItem, IsItemEquipped);
        }
        else
        {
            return new PlayerEquipmentItemFittingRoom(upgradedItem, soldierEquipment, workshop, true);
        }
    }
}
