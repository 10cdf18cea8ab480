/*
 * Inventory contracts: a validator that clamps a requested count for an item identity, and
 * read-write access that adds or removes items singly, by count, as a sequence or as typed stacks.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;

public interface IInventoryAccessValidator
{
    int ClampCount(IInventoryItemIdentity itemIdentity, int count);
}

public interface IInventoryAccess<TItem> : IInventoryReadAccess<TItem> where TItem : IInventoryItem
{
    void PutItem(TItem inventoryItem);

    void PutItems(TItem inventoryItem, int itemsCount);

    void PutItems(IEnumerable<TItem> inventoryItems);

    /// <summary>
    /// The generic T lets callers pass stacks of a narrower item type, as long as it is constrained
    /// to TItem.
    /// </summary>
    void PutItems<T>(IEnumerable<InventoryItemStack<T>> itemStacks) where T : TItem;

    void TakeItem(TItem inventoryItem);

    void TakeItems(TItem inventoryItem, int itemsCount);

    void TakeItems(IEnumerable<TItem> inventoryItems);

    void TakeItems<T>(IEnumerable<InventoryItemStack<T>> itemStacks) where T : TItem;
}
