/// <summary>
/// Read side of map positioning storage: a default state and the cached one.
/// </summary>
public interface IMissionMapPositioningStateStorageReadAccess {
	MissionMapPositioningState DefaultPositioningState { get; }

	MissionMapPositioningState GetCachedState();
}
