// Stand-in for the parts of the QuickGraph library that the vendored interfaces in
// 001_DraneraTroopersCommon/src/QuickGraph name and the mission map uses; compiled into 001's assembly.
using System.Collections.Generic;

namespace QuickGraph
{
    /// <summary>
    /// A service that an algorithm host can offer.
    /// </summary>
    public interface IService
    {
    }

    /// <summary>
    /// A graph that can be changed.
    /// </summary>
    public interface IMutableGraph<TVertex, TEdge>
        where TEdge : IEdge<TVertex>
    {
    }

    /// <summary>
    /// A graph whose vertices and edges can be listed.
    /// </summary>
    public interface IEdgeListGraph<TVertex, TEdge> : IVertexSet<TVertex>
        where TEdge : IEdge<TVertex>
    {
        IEnumerable<TEdge> Edges { get; }

        int EdgeCount { get; }
    }

    /// <summary>
    /// A graph whose edges have no direction: each edge is adjacent to both of its ends.
    /// </summary>
    public interface IUndirectedGraph<TVertex, TEdge> : IEdgeListGraph<TVertex, TEdge>
        where TEdge : IEdge<TVertex>
    {
        IEnumerable<TEdge> AdjacentEdges(TVertex vertex);
    }
}
