/*
 * Answers shop questions about an equipment sale slot: its cash price, how many matching
 * unupgraded items the player owns, and which soldier it suits best. Soldier lookups read the
 * army, owned counts read the equipment inventory, and prices come from the shop configuration.
 */
using Dranera.Troopers.Common;
using System.Linq;

public class EquipmentSaleProvider
{
    private readonly IArmy army;
    private readonly IInventoryReadAccess<EquipmentItem> equipmentInventory;
    private readonly GameConfigProvider gameConfigProvider;

    public EquipmentSaleProvider(IArmy army, IInventoryReadAccess<EquipmentItem> equipmentInventory)
    {
        this.army = army;
        this.equipmentInventory = equipmentInventory;
        this.gameConfigProvider = new GameConfigProvider();
    }

    private ShopConfiguration ShopConfiguration
    {
        get { return this.gameConfigProvider.ShopConfiguration; }
    }

    public Price GetPrice(EquipmentSaleSlotData data, int count)
    {
        // The price depends on rarity, how many have already been supplied and how many are bought
        // now, and it is always in cash.
        return new Price(PriceType.Cash, this.ShopConfiguration.GetEquipmentItemPriceCash(data.Rarity, data.SuppliedCount, count));
    }

    public int GetOwnedCount(EquipmentSaleSlotData data)
    {
        return this.equipmentInventory.GetCount((EquipmentItem item) =>
        {
            // Only level 0 items with the same name and rarity count as owned.
            return item.Name == data.EquipmentItemName && item.Rarity == data.Rarity && item.Level == 0;
        });
    }

    public bool HasSoldierWithItemEquipped(EquipmentSaleSlotData data)
    {
        if (this.army.GetSoldiers().Any(playerSoldier => playerSoldier.Equipment.HasEquipmentItem(data.EquipmentItemName, data.Rarity)))
        {
            return true;
        }

        return false;
    }

    public SoldierSignature GetBestSoldierWithItemEquipped(EquipmentSaleSlotData data)
    {
        var soldiersList = this.army.GetSoldiers(s => s.Equipment.HasEquipmentItem(data.EquipmentItemName, data.Rarity));

        if (soldiersList.Count == 0)
        {
            return null;
        }

        // The comparer reverses the rating comparison, so the highest rated soldier sorts first.
        var comparer = new GenericComparer<PlayerSoldier>((s1, s2) => s2.Rating.CompareTo(s1.Rating));
        var sortedList = soldiersList.OrderBy(s => s, comparer);
        // Prefers the top rated holder whose equipped item of this name is not at max level; this
        // check ignores rarity. Otherwise the top rated holder wins. Example: with ratings 90
        // (item at max level) and 70 (not at max), the 70 soldier is returned.
        var soldierWithItemButNotWithLvl = sortedList.FirstOrDefault(
            s => s.Equipment.Slots.Any(
                slot => slot.HasEquipment && slot.Equipment.Name == data.EquipmentItemName && !slot.Equipment.HasMaxLevel));
        return soldierWithItemButNotWithLvl != null ? soldierWithItemButNotWithLvl.Passport.Signature : sortedList.First().Passport.Signature;
    }

    public EquipmentItem GetEquippedItemOnBestSoldier(EquipmentSaleSlotData data)
    {
        if (this.HasSoldierWithItemEquipped(data))
        {
            // Finds the soldier by signature, then returns the first slot matching name and
            // rarity. Returns null when no soldier has the item equipped.
            var bestSoldierWithItem = this.army.GetSoldier(this.GetBestSoldierWithItemEquipped(data));
            return bestSoldierWithItem.Equipment.Slots.First(s => s.HasEquipment && s.Equipment.Rarity == data.Rarity && s.Equipment.Name == data.EquipmentItemName).Equipment;
        }

        return null;
    }

    private ShopConfiguration GetShopConfiguration()
    {
        var configProvider = new GameConfigProvider();
        return configProvider.ShopConfiguration;
    }
}
