/// <summary>
/// Scene ids: DebugBattle -3 up to Start 0, then MilitaryBase 1, Registration 3, Jungle through
/// SevernyLane at 2001 to 2006, and Unknown 2007.
/// </summary>
public enum Scene
{
	DebugBattle = -3,
	Empty,
	Initialization,
	Start,
	MilitaryBase,
	Registration = 3,
	Jungle = 2001,
	EagleNest,
	Manhattan,
	Bangkok,
	Career,
	SevernyLane,
	Unknown = 2007,
}
