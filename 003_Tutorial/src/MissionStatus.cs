/// <summary>
/// Mission states running from NotCompleted at 0 through Explored at 3.
/// </summary>
public enum MissionStatus {
	NotCompleted,
	Completed,
	FullyDiscovered,
	Explored
}
