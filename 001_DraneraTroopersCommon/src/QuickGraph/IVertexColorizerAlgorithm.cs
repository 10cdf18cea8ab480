/*
 * Exposes the colour an algorithm keeps for each vertex.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace QuickGraph
{
    /// <summary>
    /// An algorithm that colorize vertices
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements must be documented", Justification = "Reviewed")]
    public interface IVertexColorizerAlgorithm<TVertex, TEdge>
        where TEdge : IEdge<TVertex>
    {
        /// <summary>
        /// The dictionary is keyed by vertex. Its values are White, Gray or Black from GraphColor.
        /// </summary>
        IDictionary<TVertex, GraphColor> VertexColors { get; }
    }
}
