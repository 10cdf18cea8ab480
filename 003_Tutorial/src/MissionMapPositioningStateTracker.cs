using UnityEngine;

/// <summary>
/// Reads the mission map's positioning as it changes: the map's bounds, the zoom, the position of
/// the map root that centres the map, and how far the zoomed map overflows the visible area (the
/// area in which it may slide).
/// </summary>
public sealed class MissionMapPositioningStateTracker
{
    private readonly IMissionMapWireframe map;
    private readonly MissionMapZoomController zoomController;
    private readonly Vector2 visibleAreaSize;

    public MissionMapPositioningStateTracker(IMissionMapWireframe map, MissionMapZoomController zoomController, Vector2 visibleAreaSize)
    {
        AssertUtils.NotNull(map, "map");
        AssertUtils.NotNull(zoomController, "zoomController");

        this.map = map;
        this.zoomController = zoomController;
        this.visibleAreaSize = visibleAreaSize;
    }

    /// <summary>
    /// The map's bounds in its own (unzoomed) space.
    /// </summary>
    public Bounds MapBounds
    {
        get { return map.Bounds; }
    }

    /// <summary>
    /// The map root's local position that puts the map's centre in the middle of the visible area.
    /// </summary>
    public Vector3 MapPivot
    {
        get
        {
            Vector3 center = map.Bounds.center * zoomController.Zoom;
            return new Vector3(-center.x, -center.y, 0f);
        }
    }

    public float NormalizedZoom
    {
        get { return zoomController.NormalizedZoom; }
    }

    public bool IsCompletelyVisible
    {
        get { return GetSlidingAreaWidth() <= 0f && GetSlidingAreaHeight() <= 0f; }
    }

    public float GetSlidingAreaWidth()
    {
        return Mathf.Max(0f, map.Bounds.size.x * zoomController.Zoom - visibleAreaSize.x);
    }

    public float GetSlidingAreaHeight()
    {
        return Mathf.Max(0f, map.Bounds.size.y * zoomController.Zoom - visibleAreaSize.y);
    }
}
