/// <summary>
/// Write side of map positioning storage; SaveState takes no arguments.
/// </summary>
public interface IMissionMapPositioningStateStorageWriteAccess {
	void SaveState();
}
