using System.Diagnostics.CodeAnalysis;

namespace QuickGraph
{
    /// <summary>
    /// An algorithm that operates on a graph.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements must be documented", Justification = "Reviewed")]
    public interface IAlgorithm<TGraph> : IComputation
    {
        /// <summary>
        /// The graph this algorithm runs over. Its kind is fixed by TGraph.
        /// </summary>
        TGraph VisitedGraph { get; }
    }
}
