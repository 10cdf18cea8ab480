/*
 * Adds two per-vertex edge operations to a graph that is both a mutable edge list and undirected.
 */
using System.Diagnostics.CodeAnalysis;

namespace QuickGraph
{
    /// <typeparam name="TVertex">Type of the vertex.</typeparam>
    /// <typeparam name="TEdge">Type of the edge.</typeparam>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements must be documented", Justification = "Reviewed")]
    public interface IMutableUndirectedGraph<TVertex, TEdge> :
        IMutableEdgeListGraph<TVertex, TEdge>,
        IUndirectedGraph<TVertex, TEdge>
        where TEdge : IEdge<TVertex>
    {
        /// <summary>
        /// Removes only the edges adjacent to the vertex that match the predicate, and returns how
        /// many were removed.
        /// </summary>
        int RemoveAdjacentEdgeIf(TVertex vertex, EdgePredicate<TVertex, TEdge> predicate);

        /// <summary>
        /// Removes every edge adjacent to the vertex.
        /// </summary>
        void ClearAdjacentEdges(TVertex vertex);
    }
}
