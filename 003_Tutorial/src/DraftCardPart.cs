/*
 * Inventory item that wraps a draft card part identity; its text form is just the identity's name.
 */
using Dranera.Troopers.Common;

public sealed class DraftCardPart : InventoryItem<DraftCardPartIdentity>
{
    public DraftCardPart(DraftCardPartIdentity itemIdentity)
        : base(itemIdentity)
    {
    }

    public override string ToString()
    {
        return string.Format("{0}", this.Identity.Name);
    }
}
