using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A built mission map: its wireframe of cells under the map pivot and the path of cells that
/// carry map points. Global points are read in the pivot's local space.
/// </summary>
public sealed class MissionMap : IMissionMap
{
    private readonly Transform mapPivot;
    private readonly MissionMapWireframe wireframe;
    private readonly MissionMapExplorationPath path;

    public MissionMap(Transform mapPivot, MissionMapWireframe wireframe, MissionMapExplorationPath path)
    {
        AssertUtils.NotNull(mapPivot, "mapPivot");
        AssertUtils.NotNull(wireframe, "wireframe");
        AssertUtils.NotNull(path, "path");

        this.mapPivot = mapPivot;
        this.wireframe = wireframe;
        this.path = path;
    }

    public IMissionMapWireframe Wireframe
    {
        get { return wireframe; }
    }

    public bool HasTile(MissionMapGridPosition position)
    {
        return wireframe.HasCell(position.X, position.Y);
    }

    public MissionMapGridPosition GetCell(Vector3 globalPoint)
    {
        return wireframe.GetCell(mapPivot.InverseTransformPoint(globalPoint));
    }

    /// <summary>
    /// Throws InvalidOperationException when there is no such node.
    /// </summary>
    public MissionMapGridPosition GetCell(int node)
    {
        return path.GetPathNodeCell(node).Position;
    }

    public Vector3 GetMoveLocalPosition(int node)
    {
        return wireframe.GetMoveLocalPosition(GetCell(node));
    }

    public bool HasPathNode(MissionMapGridPosition position)
    {
        return path.HasPathNode(position);
    }

    public int GetNodeId(MissionMapGridPosition position)
    {
        return path.GetNodeId(position);
    }

    /// <summary>
    /// The tiles of every path node.
    /// </summary>
    public IList<IMapExplorableObject> GetPath()
    {
        return path.GetTiles();
    }

    /// <summary>
    /// Throws InvalidOperationException when there is no such node.
    /// </summary>
    public MissionMapTile GetPathTile(int node)
    {
        return path.GetPathNodeCell(node).Tile;
    }

    /// <summary>
    /// Throws InvalidOperationException when no tile lies on the position.
    /// </summary>
    public MissionMapTile GetTile(MissionMapGridPosition position)
    {
        return wireframe.GetCell(position.X, position.Y).Tile;
    }

    public IEnumerable<InteractiveMapEnvironment> GetInteractiveEnvironment()
    {
        return wireframe.GetInteractiveEnvironment();
    }
}
