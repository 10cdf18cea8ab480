/*
 * A read-only view of items of type TItem: the total count, whether any items exist, counts by
 * predicate, and item stacks, either all of them or filtered by a predicate. InventoryUpdated
 * signals changes.
 */
using System;
using System.Collections.Generic;

using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Common;

public interface IInventoryReadAccess<TItem> where TItem : IInventoryItem
{
    event Action InventoryUpdated;

    bool HasItems { get; }

    int ItemsCount { get; }

    int GetCount(Predicate<TItem> match);

    IEnumerable<InventoryItemStack<TItem>> GetItemStacks();

    IEnumerable<InventoryItemStack<TItem>> GetItemStacks(Predicate<TItem> match);
}
