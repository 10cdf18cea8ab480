/*
 * InventoryData holds the stacks of slot items, and InventorySlotItemData pairs one item identity
 * with its count.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

public sealed class InventoryData
{
    public IEnumerable<InventoryItemIdentityStack> SlotItems { get; set; }
}

public sealed class InventorySlotItemData
{
    public IInventoryItemIdentity ItemIdentity { get; set; }
    public int ItemsCount { get; set; }
}
