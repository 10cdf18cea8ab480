using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The cells of the mission map that carry a map point, by the point's node id.
/// </summary>
public sealed class MissionMapExplorationPath
{
    private readonly Dictionary<int, MissionMapCell> pathNodes = new Dictionary<int, MissionMapCell>();

    public void AddPathNode(int pathNode, MissionMapCell cell)
    {
        AssertUtils.NotNull(cell, "cell");
        pathNodes[pathNode] = cell;
    }

    public IList<IMapExplorableObject> GetTiles()
    {
        return pathNodes.Values.Select(cell => (IMapExplorableObject)cell.Tile).ToList();
    }

    public bool HasPathNode(MissionMapGridPosition position)
    {
        return pathNodes.Values.Any(cell => cell.Position.Equals(position));
    }

    /// <summary>
    /// Throws InvalidOperationException when no node lies on the position.
    /// </summary>
    public int GetNodeId(MissionMapGridPosition position)
    {
        return pathNodes.First(item => item.Value.Position.Equals(position)).Key;
    }

    /// <summary>
    /// Throws InvalidOperationException when there is no such node.
    /// </summary>
    public MissionMapCell GetPathNodeCell(int pathNode)
    {
        MissionMapCell cell;
        if (!pathNodes.TryGetValue(pathNode, out cell))
        {
            throw new System.InvalidOperationException(string.Format("There is no path node with id {0}.", pathNode));
        }

        return cell;
    }
}
