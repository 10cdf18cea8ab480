using Dranera.Troopers.Common;

public class Medal : InventoryItem<MedalIdentity>
{
	//All medals have medal identity that is used for medal comparition
	public Medal(MedalIdentity medalIdentity) : base(medalIdentity)
	{
		// Medals built through this public constructor are always Common; subclasses set their own
		// type through the protected constructor.
		Type = MedalType.Common;
	}
	
	protected Medal(MedalIdentity medalIdentity, MedalType type) : base(medalIdentity)
	{
		Type = type;
	}
	
	//Medal type is used for medal comparition
	public MedalType Type { get; private set; }

	#region Overrides of Object

	/// <summary>
	/// Output has the form "&lt;identity&gt; &lt;tier&gt;", used for display and logging.
	/// </summary>
	public override string ToString()
	{
		return string.Format("{0} {1}", Identity, Identity.MedalTier);
	}

	#endregion
}
