using System.Diagnostics.CodeAnalysis;

namespace QuickGraph
{
    /// <summary>
    /// An tree builder algorithm that produces a tree.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements must be documented", Justification = "Reviewed")]
    public interface ITreeBuilderAlgorithm<TVertex, TEdge>
        where TEdge : IEdge<TVertex>
    {
        /// <summary>
        /// Raised with the edge through EdgeEventHandler as the tree is built.
        /// </summary>
        event EdgeEventHandler<TVertex, TEdge> TreeEdge;
    }
}
