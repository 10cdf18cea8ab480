/*
 * Inventory item that wraps a draft card identity; its text form is just the identity's name.
 */
using Dranera.Troopers.Common;

public sealed class DraftCard : InventoryItem<DraftCardIdentity>
{
    public DraftCard(DraftCardIdentity itemIdentity)
        : base(itemIdentity)
    {
    }

    public override string ToString()
    {
        return string.Format("{0}", this.Identity.Name);
    }
}
