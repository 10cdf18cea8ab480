// Stand-in for QuickGraph's breadth-first search over an undirected graph (see Interfaces.cs).
using System;
using System.Collections.Generic;

namespace QuickGraph
{
    /// <summary>
    /// Visits the graph breadth first from a root vertex, walking each edge from whichever end it
    /// is reached, and raises TreeEdge for each edge that discovers a new vertex.
    /// </summary>
    public class UndirectedBreadthFirstSearchAlgorithm<TVertex, TEdge> :
        IAlgorithm<IUndirectedGraph<TVertex, TEdge>>,
        ITreeBuilderAlgorithm<TVertex, TEdge>,
        IVertexColorizerAlgorithm<TVertex, TEdge>
        where TEdge : IEdge<TVertex>
    {
        private readonly TVertex rootVertex;
        private readonly object syncRoot = new object();
        private ComputationState state;

        public UndirectedBreadthFirstSearchAlgorithm(IUndirectedGraph<TVertex, TEdge> visitedGraph, TVertex rootVertex)
        {
            VisitedGraph = visitedGraph;
            this.rootVertex = rootVertex;
            VertexColors = new Dictionary<TVertex, GraphColor>();
        }

        public event EventHandler StateChanged;

        public event EventHandler Started;

        public event EventHandler Finished;

        public event EventHandler Aborted;

        public event EdgeEventHandler<TVertex, TEdge> TreeEdge;

        public IUndirectedGraph<TVertex, TEdge> VisitedGraph { get; private set; }

        public IDictionary<TVertex, GraphColor> VertexColors { get; private set; }

        public object SyncRoot
        {
            get { return syncRoot; }
        }

        public ComputationState State
        {
            get { return state; }
        }

        public void Compute()
        {
            SetState(ComputationState.Running);
            Raise(Started);

            VertexColors.Clear();
            foreach (TVertex vertex in VisitedGraph.Vertices)
            {
                VertexColors[vertex] = GraphColor.White;
            }

            var queue = new Queue<TVertex>();
            VertexColors[rootVertex] = GraphColor.Gray;
            queue.Enqueue(rootVertex);

            while (queue.Count > 0 && state == ComputationState.Running)
            {
                TVertex current = queue.Dequeue();
                // Only TreeEdge is raised, once for each edge that reaches a white vertex;
                // QuickGraph's own search also raises events such as DiscoverVertex, ExamineEdge
                // and FinishVertex, which this stub never raises.
                foreach (TEdge edge in VisitedGraph.AdjacentEdges(current))
                {
                    TVertex other = Equals(edge.Source, current) ? edge.Target : edge.Source;
                    GraphColor color;
                    if (VertexColors.TryGetValue(other, out color) && color != GraphColor.White)
                    {
                        continue;
                    }

                    VertexColors[other] = GraphColor.Gray;
                    if (TreeEdge != null)
                    {
                        TreeEdge(this, new EdgeEventArgs<TVertex, TEdge>(edge, other));
                    }

                    queue.Enqueue(other);
                }

                VertexColors[current] = GraphColor.Black;
            }

            if (state == ComputationState.PendingAbortion)
            {
                SetState(ComputationState.Aborted);
                Raise(Aborted);
                return;
            }

            SetState(ComputationState.Finished);
            Raise(Finished);
        }

        public void Abort()
        {
            if (state == ComputationState.Running)
            {
                SetState(ComputationState.PendingAbortion);
            }
        }

        private void SetState(ComputationState newState)
        {
            state = newState;
            Raise(StateChanged);
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
