/// <summary>
/// Where the mission map stands on screen: its zoom and its normalized position in the sliding
/// area (0.5, 0.5 is the map's centre).
/// </summary>
public sealed class MissionMapPositioningState
{
    public MissionMapPositioningState(float zoom, float positionNormX, float positionNormY)
    {
        Zoom = zoom;
        PositionNormX = positionNormX;
        PositionNormY = positionNormY;
    }

    public float Zoom { get; private set; }

    public float PositionNormX { get; private set; }

    public float PositionNormY { get; private set; }
}
