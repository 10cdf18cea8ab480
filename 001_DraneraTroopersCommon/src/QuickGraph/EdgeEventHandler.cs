using System.Diagnostics.CodeAnalysis;

namespace QuickGraph
{
    /// <summary>
    /// A handler delegate for edge events.
    /// </summary>
    /// <typeparam name="TVertex">Type of the vertex.</typeparam>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements must be documented", Justification = "Reviewed")]
    [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances", Justification = "Reviewed")]
    public delegate void EdgeEventHandler<TVertex, TEdge>(object sender, EdgeEventArgs<TVertex, TEdge> e)
        where TEdge : IEdge<TVertex>;
}
