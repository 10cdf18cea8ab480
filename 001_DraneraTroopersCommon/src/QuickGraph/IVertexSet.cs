using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace QuickGraph
{
    /// <summary>
    /// A set of vertices.
    /// </summary>
    /// <typeparam name="TVertex">Type of the vertex.</typeparam>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements must be documented", Justification = "Reviewed")]
    public interface IVertexSet<TVertex>
    {
        /// <summary>
        /// IsVerticesEmpty and VertexCount overlap, and an empty set should have a count of zero.
        /// </summary>
        bool IsVerticesEmpty { get; }

        int VertexCount { get; }

        IEnumerable<TVertex> Vertices { get; }

        bool ContainsVertex(TVertex vertex);
    }
}
