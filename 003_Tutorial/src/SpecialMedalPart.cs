/*
 * Medal part tied to a soldier class. Assembling it needs a tier-based count from configuration
 * and yields a special medal of the same tier and class.
 */
using Dranera.Troopers.Common;

public class SpecialMedalPart : MedalPart
{
	//Special medal part has SoldierClass property
	public SpecialMedalPart(SpecialMedalPartIdentity medalPartIdentity, MedalPartConfiguration medalPartConfiguration)
		: base(medalPartIdentity, medalPartConfiguration)
	{
	}
	
	public SoldierClass SoldierClass
    {
        get { return ((SpecialMedalPartIdentity)Identity).SoldierClass; }
    }
    
    public override int AssembleItemsCount
    {
        // The count comes from the special-part entry for this tier in the configuration.
        get { return medalPartConfiguration.GetSpecialMedalPartsAssembleCount (Identity.MedalTier);}
    }

    public override IInventoryItem Assemble()
    {
        SpecialMedalIdentity medalIdentity = new SpecialMedalIdentity( Identity.MedalTier, SoldierClass );
        return new SpecialMedal(medalIdentity);
    }
}
