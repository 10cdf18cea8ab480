/*
 * Read-only soldier identity: id, name, rarity, class, specialization and signature.
 */
using Dranera.Troopers.Common;

public interface ISoldierPassport {
	Rarity Rarity { get; }
	SoldierClass Class { get; }
	SoldierSpecialization Specialization { get; }
	SoldierSignature Signature { get; }
	int Id { get; }
	string Name { get; }
}
