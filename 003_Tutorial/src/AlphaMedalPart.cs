/*
 * Alpha-tier medal part that overrides the basic part: its assemble threshold comes from the alpha
 * setting for its tier, and assembly yields an AlphaMedal.
 */
using Dranera.Troopers.Common;

public class AlphaMedalPart : MedalPart
{
    public AlphaMedalPart(AlphaMedalPartIdentity medalPartIdentity, MedalPartConfiguration medalPartConfiguration)
        : base(medalPartIdentity, medalPartConfiguration)
    {
    }

    public override int AssembleItemsCount
    {
        get { return medalPartConfiguration.GetAlphaMedalPartsAssembleCount(Identity.MedalTier); }
    }

    public override IInventoryItem Assemble()
    {
        AlphaMedalIdentity alphaMedalIdentity = new AlphaMedalIdentity(Identity.MedalTier);
        // The new medal keeps this part's tier.
        return new AlphaMedal(alphaMedalIdentity);
    }
}
