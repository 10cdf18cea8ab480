/// <summary>
/// Weapon is 1 and Cosmetic 2; 0 has no member.
/// </summary>
public enum SoldierDetachableEquipmentType {
	Weapon = 1,
	Cosmetic
}
