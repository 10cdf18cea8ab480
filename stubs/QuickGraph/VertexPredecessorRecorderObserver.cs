// Stand-in for QuickGraph's predecessor recorder (see Interfaces.cs).
using System.Collections.Generic;

namespace QuickGraph
{
    /// <summary>
    /// Records, for each vertex that a tree-building algorithm discovers, the edge it was reached by.
    /// </summary>
    public class VertexPredecessorRecorderObserver<TVertex, TEdge> : IObserver<ITreeBuilderAlgorithm<TVertex, TEdge>>
        where TEdge : IEdge<TVertex>
    {
        public VertexPredecessorRecorderObserver()
        {
            VertexPredecessors = new Dictionary<TVertex, TEdge>();
        }

        public IDictionary<TVertex, TEdge> VertexPredecessors { get; private set; }

        public void Attach(ITreeBuilderAlgorithm<TVertex, TEdge> algorithm)
        {
            algorithm.TreeEdge += OnTreeEdge;
        }

        public void Detach(ITreeBuilderAlgorithm<TVertex, TEdge> algorithm)
        {
            algorithm.TreeEdge -= OnTreeEdge;
        }

        private void OnTreeEdge(object sender, EdgeEventArgs<TVertex, TEdge> e)
        {
            VertexPredecessors[e.Target] = e.Edge;
        }
    }
}
