/// <summary>
/// Read-only current zoom of the mission map, as a float.
/// </summary>
public interface IMissionMapZoomTracker {
	float Zoom { get; }
}
