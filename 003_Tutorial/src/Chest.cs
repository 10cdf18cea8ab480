/*
 * Inventory item for a chest, keyed by a ChestIdentity; both constructors also copy the name and
 * tier onto properties, so callers can read them without unwrapping the identity.
 */
using Dranera.Troopers.Common;

public sealed class Chest : InventoryItem<ChestIdentity>
{
    public Chest(ChestIdentity chestIdentity) : base(chestIdentity)
    {
        this.Name = chestIdentity.ChestName;
        this.Tier = chestIdentity.ChestTier;
    }

    public Chest(ChestName chestName, ChestTier chestTier)
        : base(new ChestIdentity(chestName, chestTier))
    {
        this.Name = chestName;
        this.Tier = chestTier;
    }

    public ChestName Name { get; private set; }

    public ChestTier Tier { get; private set; }
}
