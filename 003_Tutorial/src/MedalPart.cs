/*
 * Basic medal part: it reads its assemble threshold from the configuration for its tier and
 * assembles into a basic Medal of that tier.
 */
using Dranera.Troopers.Common;

public class MedalPart : InventoryItem<MedalPartIdentity>, IInventoryItemPart
{
    protected readonly MedalPartConfiguration medalPartConfiguration;

    public MedalPart(MedalPartIdentity medalPartIdentity, MedalPartConfiguration medalPartConfiguration)
        : base(medalPartIdentity)
    {
        this.medalPartConfiguration = medalPartConfiguration;
    }

    /// <summary>
    /// Virtual so that subclasses such as AlphaMedalPart can supply their own threshold and
    /// product; Inventory reads both after each put of a part.
    /// </summary>
    public virtual int AssembleItemsCount
    {
        get { return medalPartConfiguration.GetBasicMedalPartsAssembleCount(Identity.MedalTier); }
    }

    public virtual IInventoryItem Assemble()
    {
        BasicMedalIdentity basicMedalIdentity = new BasicMedalIdentity(Identity.MedalTier);
        return new Medal(basicMedalIdentity);
    }

    public override string ToString()
    {
        return string.Format("{0} {1}", Identity, Identity.MedalTier);
    }
}
