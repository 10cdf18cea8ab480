using System.Diagnostics.CodeAnalysis;

namespace QuickGraph
{
    /// <summary>
    /// A predicate of a edge.
    /// </summary>
    /// <typeparam name="TVertex">Type of the vertex.</typeparam>
    /// <typeparam name="TEdge">Type of the edge.</typeparam>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements must be documented", Justification = "Reviewed")]
    public delegate bool EdgePredicate<TVertex, TEdge>(TEdge e) where TEdge : IEdge<TVertex>;
}
