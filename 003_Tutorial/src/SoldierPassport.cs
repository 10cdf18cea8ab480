/*
 * Identity of a soldier: a numeric id plus a signature from which rarity, class and specialization
 * are read; Name is localized from the signature on each read.
 */
using Dranera.Troopers.Common;

public sealed class SoldierPassport : ISoldierPassport
{
	public SoldierPassport(int id, SoldierSignature signature)
	{
		Signature = signature;
		Id = id;
	}

	public Rarity Rarity
	{
		get { return Signature.Rarity; }
	}

	public SoldierClass Class
	{
		get { return Signature.Class; }
	}

	public SoldierSpecialization Specialization
	{
		get { return Signature.Specialization; }
	}

	public SoldierSignature Signature { get; private set; }

	public int Id { get; private set; }

	public string Name
	{
		get { return SoldierLocUtils.GetLocalizedName(Signature); }
	}
}
