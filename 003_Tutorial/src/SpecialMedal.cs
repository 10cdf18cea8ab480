using Dranera.Troopers.Common;

/// <summary>
/// The soldier class is read from the identity, so two special medals of the same tier but
/// different classes stay separate.
/// </summary>
public sealed class SpecialMedal : Medal
{
    //Special medal should store soldier class to ensure proper medal group in inventory
	public SpecialMedal(SpecialMedalIdentity medalIdentity)
		: base(medalIdentity, MedalType.Special)
	{
	}
	
	public SoldierClass SoldierClass
    {
        get { return ((SpecialMedalIdentity)Identity).SoldierClass; }
    }

    #region Overrides of Object

    public override string ToString()
    {
        // Output has the form "<identity> <tier> <class>".
        return string.Format("{0} {1} {2}", Identity, Identity.MedalTier, SoldierClass);
    }

    #endregion
}
