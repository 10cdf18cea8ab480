/// <summary>
/// Primary is 1 and Secondary 2; no member has the value 0.
/// </summary>
public enum WeaponAttackType {
	Primary = 1,
	Secondary
}
