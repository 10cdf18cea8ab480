using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace QuickGraph
{
    /// <summary>
    ///  A mutable edge list graph.
    /// </summary>
    /// <typeparam name="TVertex">Type of the vertex.</typeparam>
    /// <typeparam name="TEdge">Type of the edge.</typeparam>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements must be documented", Justification = "Reviewed")]
    public interface IMutableEdgeListGraph<TVertex, TEdge> :
        IMutableGraph<TVertex, TEdge>,
        IEdgeListGraph<TVertex, TEdge>
        where TEdge : IEdge<TVertex>
    {
        /// <summary>
        /// Add and remove report by bool, so a caller can tell whether the graph changed.
        /// </summary>
        bool AddEdge(TEdge edge);

        void AddEdgeRange(IEnumerable<TEdge> edges);

        bool RemoveEdge(TEdge edge);

        /// <summary>
        /// Edges matching the predicate are removed. The int result is returned to the caller.
        /// </summary>
        int RemoveEdgeIf(EdgePredicate<TVertex, TEdge> predicate);
    }
}
