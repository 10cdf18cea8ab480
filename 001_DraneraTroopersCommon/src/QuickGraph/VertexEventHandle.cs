using System;
using System.Diagnostics.CodeAnalysis;

namespace QuickGraph
{
    /// <summary>
    /// A handler for vertex events. 
    /// </summary>
    /// <typeparam name="Vertex">Type of a vertex.</typeparam>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements must be documented", Justification = "Reviewed")]
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances", Justification = "Reviewed")]
    public delegate void VertexEventHandler<Vertex>(object sender, VertexEventArgs<Vertex> e);
}
