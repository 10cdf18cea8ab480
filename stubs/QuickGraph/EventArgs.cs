// Stand-in for QuickGraph's event argument types (see Interfaces.cs).
using System;

namespace QuickGraph
{
    /// <summary>
    /// An edge event. Target is the end that the edge was walked to, which for an undirected edge
    /// may be the edge's Source.
    /// </summary>
    public class EdgeEventArgs<TVertex, TEdge> : EventArgs
        where TEdge : IEdge<TVertex>
    {
        public EdgeEventArgs(TEdge edge, TVertex target)
        {
            Edge = edge;
            Target = target;
        }

        public TEdge Edge { get; private set; }

        public TVertex Target { get; private set; }
    }

    /// <summary>
    /// A vertex event.
    /// </summary>
    public class VertexEventArgs<TVertex> : EventArgs
    {
        public VertexEventArgs(TVertex vertex)
        {
            Vertex = vertex;
        }

        public TVertex Vertex { get; private set; }
    }
}
