// Stand-in for QuickGraph's undirected graph (see Interfaces.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuickGraph
{
    /// <summary>
    /// An undirected graph that keeps its vertices and edges in the order they were added.
    /// </summary>
    public class UndirectedGraph<TVertex, TEdge> : IUndirectedGraph<TVertex, TEdge>, IMutableGraph<TVertex, TEdge>
        where TEdge : IEdge<TVertex>
    {
        private readonly bool allowParallelEdges;
        private readonly List<TVertex> vertices = new List<TVertex>();
        private readonly List<TEdge> edges = new List<TEdge>();

        public UndirectedGraph(bool allowParallelEdges)
        {
            this.allowParallelEdges = allowParallelEdges;
        }

        public bool IsVerticesEmpty
        {
            get { return vertices.Count == 0; }
        }

        public int VertexCount
        {
            get { return vertices.Count; }
        }

        public IEnumerable<TVertex> Vertices
        {
            get { return vertices; }
        }

        public IEnumerable<TEdge> Edges
        {
            get { return edges; }
        }

        public int EdgeCount
        {
            get { return edges.Count; }
        }

        public bool ContainsVertex(TVertex vertex)
        {
            return vertices.Contains(vertex);
        }

        public bool AddVertex(TVertex vertex)
        {
            if (ContainsVertex(vertex))
            {
                return false;
            }

            vertices.Add(vertex);
            return true;
        }

        /// <summary>
        /// Adds the edge; without parallel edges, an edge between two vertices that are already
        /// linked, in either order, is not added.
        /// </summary>
        public bool AddEdge(TEdge edge)
        {
            if (!allowParallelEdges && edges.Any(item => Links(item, edge.Source, edge.Target)))
            {
                return false;
            }

            edges.Add(edge);
            return true;
        }

        public IEnumerable<TEdge> AdjacentEdges(TVertex vertex)
        {
            return edges.Where(item => Equals(item.Source, vertex) || Equals(item.Target, vertex)).ToList();
        }

        private static bool Links(TEdge edge, TVertex first, TVertex second)
        {
            return (Equals(edge.Source, first) && Equals(edge.Target, second))
                || (Equals(edge.Source, second) && Equals(edge.Target, first));
        }
    }
}
