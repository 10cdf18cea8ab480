/*
 * An inventory item with an identity and an IsIdentical comparison against another item.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;

public interface IInventoryItem
{
    IInventoryItemIdentity Identity { get; }

    bool IsIdentical(IInventoryItem item);
}
