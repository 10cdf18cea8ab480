/*
 * Wraps a map graph built from the given data. It hands out a route one node at a time and lists a
 * node's neighbours. StartBuildRoute must run before TryGetNextRouteNode, which advances the
 * stored enumerator until the path runs out.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common.MissionMap;

public sealed class MissionMapNavigator
{
    private readonly MapGraphController graphController;

    private IEnumerator<int> pathNodesEnumerator;

    public MissionMapNavigator(MapGraphData mapGraphData)
    {
        graphController = new MapGraphController(mapGraphData);
    }

    public void StartBuildRoute(int currentNode, int destinationNode)
    {
        pathNodesEnumerator = graphController.GetPathVertexes(currentNode, destinationNode).GetEnumerator();
    }

    public bool TryGetNextRouteNode(out int nextNodeId)
    {
        // -1 is the out value whenever the route is exhausted.
        nextNodeId = -1;
        if (pathNodesEnumerator.MoveNext())
        {
            nextNodeId = pathNodesEnumerator.Current;
            return true;
        }

        return false;
    }

    public IEnumerable<int> GetAdjacentNodes(int nodeId)
    {
        return graphController.GetAdjacentVertexes(nodeId);
    }
}
