/*
 * Wraps a consumable item identity as an inventory item and exposes the identity's item name.
 */
using Dranera.Troopers.Common;

public sealed class ConsumableItem : InventoryItem<ConsumableItemIdentity>
{
    public ConsumableItemName Name { get { return this.Identity.ItemName; } }

    public ConsumableItem(ConsumableItemIdentity itemIdentity) : base(itemIdentity)
    {
    }
}
