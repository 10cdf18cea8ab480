/*
 * Base for inventory items that carry a typed identity. The identity is exposed both as T and
 * through the untyped IInventoryItem interface.
 */
using Dranera.Troopers.Common;

public abstract class InventoryItem<T> : IInventoryItem where T : IInventoryItemIdentity
{
    protected InventoryItem(T itemIdentity)
    {
        Identity = itemIdentity;
    }

    IInventoryItemIdentity IInventoryItem.Identity
    {
        get { return Identity; }
    }

    public T Identity { get; private set; }

    public bool IsIdentical(IInventoryItem item)
    {
        // Null never matches; otherwise the identities decide.
        if (item == null)
        {
            return false;
        }

        return this.Identity.IsIdentical(item.Identity);
    }
}
