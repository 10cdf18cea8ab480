/*
 * Caps the count of a consumable item at that item's limit from the consumable configuration and
 * passes other item kinds through unchanged.
 */
using Dranera.Troopers.Common;

public sealed class ConsumablesAccessValidator : IInventoryAccessValidator
{
    private readonly ConsumableConfiguration cfg;

    public ConsumablesAccessValidator(ConsumableConfiguration cfg)
    {
        this.cfg = cfg;
    }

    public int ClampCount(IInventoryItemIdentity itemIdentity, int count)
    {
        var consumableIdentity = itemIdentity as ConsumableItemIdentity;
        if (consumableIdentity != null)
        {
            int limit = cfg.GetItemLimit(consumableIdentity.ItemName);
            // Only lowers counts: anything at or below the limit, negative included, is returned
            // as is.
            if (count > limit)
            {
                return limit;
            }
        }

        return count;
    }
}
