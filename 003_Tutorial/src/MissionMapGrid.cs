using UnityEngine;

/// <summary>
/// Geometry of the mission map's grid, in the local space of the map's tiles parent: a cell is
/// CELL_WIDTH wide and CELL_HEIGHT high, and each row of depth lies CELL_DEPTH_STEP further from
/// the camera (which looks along +Z), so nearer rows overlap the ones behind them. Overlays lie in
/// front of the nearest row.
/// </summary>
public sealed class MissionMapGrid
{
    private const float CELL_WIDTH = 120f;
    private const float CELL_HEIGHT = 120f;
    private const float CELL_DEPTH_STEP = 10f;
    private const float CELL_OVERLAY_LAYER_DEPTH = 1f;
    private const float GRID_OVERLAY_LAYER_DEPTH = 20f;

    public Vector3 GetCellLocalPosition(MissionMapGridPosition position)
    {
        return GetCellLocalPosition(position.X, position.Y);
    }

    public Vector3 GetCellLocalPosition(int x, int y)
    {
        return new Vector3(x * CELL_WIDTH, y * CELL_HEIGHT, y * CELL_DEPTH_STEP);
    }

    /// <summary>
    /// The cell whose centre is nearest to the point (a point on a border goes to the cell above
    /// or to the right).
    /// </summary>
    public MissionMapGridPosition GetContainingCell(Vector3 localPoint)
    {
        int x = Mathf.FloorToInt(localPoint.x / CELL_WIDTH + 0.5f);
        int y = Mathf.FloorToInt(localPoint.y / CELL_HEIGHT + 0.5f);
        return new MissionMapGridPosition(x, y);
    }

    /// <summary>
    /// A point inside a cell from its normalized offsets: (0, 0) is the cell's lower left corner,
    /// (0.5, 0.5) its centre.
    /// </summary>
    public Vector2 ToCellLocalPosition(float normXOffset, float normYOffset)
    {
        return new Vector2((normXOffset - 0.5f) * CELL_WIDTH, (normYOffset - 0.5f) * CELL_HEIGHT);
    }

    /// <summary>
    /// Contents of a tile are drawn in front of it, one step per layer.
    /// </summary>
    public float GetCellOverlayDepthOffset(int layer)
    {
        return -layer * CELL_OVERLAY_LAYER_DEPTH;
    }

    /// <summary>
    /// A depth in front of every cell of a map whose cells lie within width and height of the
    /// origin; rows recede along Y only, so the width does not move it.
    /// </summary>
    public float GetGridOverlayDepth(int width, int height, int layer)
    {
        float nearestRowDepth = -height * CELL_DEPTH_STEP;
        return nearestRowDepth - (layer + 1) * GRID_OVERLAY_LAYER_DEPTH;
    }
}
