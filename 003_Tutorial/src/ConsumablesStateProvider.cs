/*
 * Exposes the consumables inventory by item name: counts, configured limits, and taking or adding
 * one item at a time. Items are built from the name alone through ConsumableItemIdentity, so
 * callers never handle item objects. The inventory's InventoryUpdated event is relayed as
 * ConsumableItemsChanged, subscribed once in the constructor. Limits come from a
 * GameConfigProvider that each instance creates for itself.
 */
using System;
using System.Linq;
using Dranera.Troopers.Common;

public class ConsumablesStateProvider : IConsumablesStateProvider
{
    private readonly IInventoryAccess<ConsumableItem> consumablesInventory;

    private readonly GameConfigProvider configProvider;

    public ConsumablesStateProvider(IInventoryAccess<ConsumableItem> consumablesInventory)
    {
        this.consumablesInventory = consumablesInventory;

        configProvider = new GameConfigProvider();

        this.consumablesInventory.InventoryUpdated += Inventory_Updated;
    }

    public event Action ConsumableItemsChanged;

    private ConsumableConfiguration ConsumableConfiguration
    {
        get { return configProvider.ConsumableConfiguration; }
    }

    /// <summary>
    /// Reads the first stack whose item has the given name; if none exists the count is 0.
    /// </summary>
    public int GetConsumablesCount(ConsumableItemName name)
    {
        var items = consumablesInventory.GetItemStacks();
        var item = items.FirstOrDefault(i => i.Item.Name == name);
        return item == null ? 0 : item.Count;
    }

    public int GetConsumablesLimit(ConsumableItemName name)
    {
        return ConsumableConfiguration.GetItemLimit(name);
    }

    /// <summary>
    /// Takes a single item and then logs its use for analytics.
    /// </summary>
    public void UseConsumable(ConsumableItemName name)
    {
        var id = new ConsumableItemIdentity(name);
        var consumable = new ConsumableItem(id);
        consumablesInventory.TakeItem(consumable);
        AnalyticLogger.LogConsumableUse(name);
    }

    public void AddConsumable(ConsumableItemName name)
    {
        var id = new ConsumableItemIdentity(name);
        var consumable = new ConsumableItem(id);
        consumablesInventory.PutItem(consumable);
    }

    private void Inventory_Updated()
    {
        OnConsumableItemsChanged();
    }

    private void OnConsumableItemsChanged()
    {
        var handler = ConsumableItemsChanged;
        if (handler != null)
        {
            handler();
        }
    }
}
