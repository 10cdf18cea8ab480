/*
 * Typed view over a shared Inventory that reads only items whose runtime type is TItem and
 * forwards every write unchanged. Reads filter the inventory's non-empty stacks with an "is TItem"
 * test and copy them into typed stacks. Writes pass straight through, so clamping, assembly and
 * the Changed event all come from the inventory. Views of different types built on one inventory
 * see each other's changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;

public sealed class InventoryAccess<TItem> : IInventoryAccess<TItem> where TItem : IInventoryItem
{
    private readonly Inventory inventory;

    public InventoryAccess(Inventory inventory)
    {
        this.inventory = inventory;
    }

    public event Action InventoryUpdated
    {
        // Handlers attach to the inventory's Changed event, so they fire on any change, including
        // items that are not TItem.
        add { inventory.Changed += value; }
        remove { inventory.Changed -= value; }
    }

    public bool HasItems
    {
        get
        {
            // Counts only TItem items, unlike the inventory's own HasItems.
            return ItemsCount > 0;
        }
    }

    public int ItemsCount
    {
        get
        {
            IEnumerable<InventoryItemStack<IInventoryItem>> stacksToTake = inventory.GetItemStacks(item => item is TItem);
            int itemsCount = 0;
            foreach (InventoryItemStack<IInventoryItem> stack in stacksToTake)
            {
                itemsCount += stack.Count;
            }

            return itemsCount;
        }
    }

    public int GetCount(Predicate<TItem> match)
    {
        IEnumerable<InventoryItemStack<TItem>> stacksToTake = GetItemStacks(match);
        int itemsCount = 0;
        foreach (InventoryItemStack<TItem> stack in stacksToTake)
        {
            itemsCount += stack.Count;
        }

        return itemsCount;
    }

    public IEnumerable<InventoryItemStack<TItem>> GetItemStacks()
    {
        IEnumerable<InventoryItemStack<IInventoryItem>> stacksToTake = inventory.GetItemStacks(item => item is TItem);
        // The cast cannot fail, because the filter above has already checked the runtime type.
        return stacksToTake.Select(stack => new InventoryItemStack<TItem>((TItem)stack.Item, stack.Count));
    }

    public IEnumerable<InventoryItemStack<TItem>> GetItemStacks(Predicate<TItem> match)
    {
        IEnumerable<InventoryItemStack<TItem>> stacksToTake = GetItemStacks();
        // match runs after the type filter, so it only receives TItem items.
        return stacksToTake.Where(stack => match(stack.Item));
    }

    public void PutItem(TItem inventoryItem)
    {
        inventory.PutItem(inventoryItem);
    }

    public void PutItems(TItem inventoryItem, int itemsCount)
    {
        inventory.PutItems(inventoryItem, itemsCount);
    }

    public void PutItems(IEnumerable<TItem> inventoryItems)
    {
        // Items are upcast only to fit the inventory's signature; the lazy Select is enumerated
        // inside the inventory's own loop.
        inventory.PutItems(inventoryItems.Select(item => (IInventoryItem)item));
    }

    public void PutItems<T>(IEnumerable<InventoryItemStack<T>> itemStacks) where T : TItem
    {
        inventory.PutItems(itemStacks);
    }

    public void TakeItem(TItem inventoryItem)
    {
        inventory.TakeItem(inventoryItem);
    }

    public void TakeItems(TItem inventoryItem, int itemsCount)
    {
        inventory.TakeItems(inventoryItem, itemsCount);
    }

    public void TakeItems(IEnumerable<TItem> inventoryItems)
    {
        inventory.TakeItems(inventoryItems.Select(item => (IInventoryItem)item));
    }

    public void TakeItems<T>(IEnumerable<InventoryItemStack<T>> itemStacks) where T : TItem
    {
        inventory.TakeItems(itemStacks);
    }
}
