/// <summary>
/// Skill categories; Unknown comes last at value 3, not at the default 0.
/// </summary>
public enum SkillClass {
	Weapon,
	Ability,
	Grenade,
	Unknown,
}
