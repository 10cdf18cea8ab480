/// <summary>
/// Tracked map position, exposed as the float pair PositionNormX and PositionNormY.
/// </summary>
public interface IMissionMapPositionTracker {
	float PositionNormX { get; }
	float PositionNormY { get; }
}
