/// <summary>
/// Picks one of the four MissionMapPositioningMode values or resets to the default state.
/// </summary>
public interface IMissionMapPositioning {
	void SetPositioningMode(MissionMapPositioningMode mode);
	void SetDefaultState();
}

public enum MissionMapPositioningMode {
	Static,
	MapTopFocusing,
	Manual,
	PlayerTracking,
}
