/*
 * Defines an edge by its two endpoint vertices.
 */
using System.Diagnostics.CodeAnalysis;

namespace QuickGraph
{
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements must be documented", Justification = "Reviewed")]
    public interface IEdge<TVertex>
    {
        TVertex Source { get; }

        TVertex Target { get; }
    }
}
