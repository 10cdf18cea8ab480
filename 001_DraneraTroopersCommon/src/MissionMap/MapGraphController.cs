/*
 * Holds the mission map as an undirected QuickGraph graph whose vertices and edges carry integer
 * ids, built from MapGraphData and exported back by GetGraphData. Callers can add vertices and
 * edges, list a vertex's neighbours, check that a sequence of ids moves along edges, and get a
 * shortest path by edge count. Path finding runs a breadth-first search from the start, keeps the
 * edge by which each vertex was reached, and walks those edges back from the destination. Every id
 * lookup scans the vertex list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dranera.Troopers.Common.Utils;
using QuickGraph;

namespace Dranera.Troopers.Common.MissionMap
{
    /// <summary>
    /// Provides functionality to manage mission map graph (mission map tiles).
    /// </summary>
    public sealed class MapGraphController
    {
        /// <summary>
        /// The graph is created with parallel edges disallowed, and vertices are found by comparing
        /// Id through GetVertex.
        /// </summary>
        private readonly UndirectedGraph<IdentifiableVertex<int>, IdentifiableEdge<int, IdentifiableVertex<int>>> graph;

        public MapGraphController(MapGraphData graphData)
        {
            AssertUtils.NotNull(graphData, "graphData");
            AssertUtils.NotNull(graphData.Vertexes, "Vertexes");
            AssertUtils.NotNull(graphData.Edges, "Edges");

            graph = new UndirectedGraph<IdentifiableVertex<int>, IdentifiableEdge<int, IdentifiableVertex<int>>>(false);

            InitializeGraph(graphData);
        }

        public MapGraphData GetGraphData()
        {
            // Edge ids are not exported, so a controller built from this data numbers its edges
            // again from 0 in enumeration order.
            List<EdgeData> edges = graph.Edges.Select(item => new EdgeData { SourceVertexId = item.Source.Id, TargetVertexId = item.Target.Id }).ToList();
            List<int> vertexes = graph.Vertices.Select(item => item.Id).ToList();

            return new MapGraphData { Vertexes = vertexes, Edges = edges };
        }

        public void AddVertex(int vertexId)
        {
            graph.AddVertex(new IdentifiableVertex<int>(vertexId));
        }

        public void AddEdge(int sourceId, int targetId)
        {
            IdentifiableVertex<int> source = GetVertex(sourceId);
            if (source == null)
            {
                throw new InvalidOperationException(string.Format("Graph source vertex with id {0} does not exist.", sourceId));
            }

            IdentifiableVertex<int> target = GetVertex(targetId);
            if (target == null)
            {
                throw new InvalidOperationException(string.Format("Graph target vertex with id {0} does not exist.", targetId));
            }

            // The new edge's id is the current edge count, so after loading n edges with ids 0 to
            // n-1 the next added edge gets id n.
            int edgeCount = graph.EdgeCount;
            graph.AddEdge(new IdentifiableEdge<int, IdentifiableVertex<int>>(edgeCount, source, target));
        }

        public IEnumerable<int> GetAdjacentVertexes(int vertexId)
        {
            IdentifiableVertex<int> vertex = GetVertex(vertexId);
            if (vertex == null)
            {
                throw new InvalidOperationException(string.Format("Graph vertex with id {0} does not exist.", vertexId));
            }

            IEnumerable<IdentifiableEdge<int, IdentifiableVertex<int>>> adjacentEdges = graph.AdjacentEdges(vertex);

            var result = new List<int>();
            foreach (IdentifiableEdge<int, IdentifiableVertex<int>> edge in adjacentEdges)
            {
                // An undirected edge keeps the end order it was created with, so the neighbour is
                // whichever end is not this vertex. A self-loop yields the vertex's own id.
                if (ReferenceEquals(edge.Source, vertex))
                {
                    result.Add(edge.Target.Id);
                }
                else
                {
                    result.Add(edge.Source.Id);
                }
            }

            return result;
        }

        public bool IsPathValid(IEnumerable<int> path)
        {
            AssertUtils.NotNull(path, "path");
            // An empty path, or one that names any unknown id, is invalid.
            if (!AreVertexesExists(path))
            {
                return false;
            }

            int? adjacentVertexId = null;
            foreach (int vertexId in path)
            {
                if (adjacentVertexId != null)
                {
                    // Example: for [4, 7, 9] the loop checks that 4 is among 7's neighbours, then
                    // that 7 is among 9's. A single-id path has no pair to check and is valid.
                    if (!GetAdjacentVertexes(vertexId).Contains(adjacentVertexId.Value))
                    {
                        return false;
                    }
                }

                adjacentVertexId = vertexId;
            }

            return true;
        }

        public IEnumerable<int> GetPathVertexes(int startVertexId, int destinationVertexId)
        {
            IdentifiableVertex<int> startVertex = GetVertex(startVertexId);
            if (startVertex == null)
            {
                throw new InvalidOperationException(string.Format("Graph vertex with id {0} does not exist.", startVertexId));
            }

            IDictionary<IdentifiableVertex<int>, IdentifiableEdge<int, IdentifiableVertex<int>>> vertexPredecessors = CalculatePathVertexPredecessorsByBfs(startVertex);
            // Removing the start's entry makes the backward walk in GetVertexesSequence stop at
            // the start, so the start is not part of the result.
            vertexPredecessors.Remove(startVertex);

            // Example: with edges 1-2 and 2-3, start 1 and destination 3, the walk collects 3 then
            // 2, which reverses to [2, 3].
            return GetVertexesSequence(destinationVertexId, vertexPredecessors);
        }

        private void InitializeGraph(MapGraphData graphData)
        {
            foreach (int vertexId in graphData.Vertexes)
            {
                graph.AddVertex(new IdentifiableVertex<int>(vertexId));
            }

            // Edges get sequential ids from 0 in input order, the numbering that AddEdge continues
            // from.
            int edgeIndex = 0;
            foreach (EdgeData edge in graphData.Edges)
            {
                IdentifiableVertex<int> source = GetVertex(edge.SourceVertexId);
                IdentifiableVertex<int> target = GetVertex(edge.TargetVertexId);
                graph.AddEdge(new IdentifiableEdge<int, IdentifiableVertex<int>>(edgeIndex++, source, target));
            }
        }

        private bool AreVertexesExists(IEnumerable<int> path)
        {
            return path.Any() && path.All(item => GetVertex(item) != null);
        }

        private IdentifiableVertex<int> GetVertex(int vertexId)
        {
            return graph.Vertices.FirstOrDefault(item => item.Id == vertexId);
        }

        private IEnumerable<int> GetVertexesSequence(int destinationVertexId, IDictionary<IdentifiableVertex<int>, IdentifiableEdge<int, IdentifiableVertex<int>>> vertexPredecessors)
        {
            IdentifiableVertex<int> destinationVertex = GetVertex(destinationVertexId);
            if (destinationVertex == null)
            {
                throw new InvalidOperationException(string.Format("Graph vertex with id {0} does not exist.", destinationVertexId));
            }

            var result = new List<int>();

            IdentifiableVertex<int> next = destinationVertex;
            // The walk ends at the first vertex with no recorded predecessor. A destination the
            // search never reached, or one equal to the start, gives an empty list.
            while (vertexPredecessors.ContainsKey(next))
            {
                result.Add(next.Id);

                IdentifiableEdge<int, IdentifiableVertex<int>> edge = vertexPredecessors[next];
                next = ReferenceEquals(edge.Source, next) ? edge.Target : edge.Source;
            }

            result.Reverse();

            return result;
        }

        private IDictionary<IdentifiableVertex<int>, IdentifiableEdge<int, IdentifiableVertex<int>>> CalculatePathVertexPredecessorsByBfs(IdentifiableVertex<int> startVertex)
        {
            var bfs = new UndirectedBreadthFirstSearchAlgorithm<IdentifiableVertex<int>, IdentifiableEdge<int, IdentifiableVertex<int>>>(graph, startVertex);
            var vertexPredecessorRecorder = new VertexPredecessorRecorderObserver<IdentifiableVertex<int>, IdentifiableEdge<int, IdentifiableVertex<int>>>();

            try
            {
                // The recorder must be attached before Compute so it sees the search's tree edges.
                // The finally block detaches it even if Compute throws, and the caller keeps the
                // returned dictionary.
                vertexPredecessorRecorder.Attach(bfs);
                bfs.Compute();

                return vertexPredecessorRecorder.VertexPredecessors;
            }
            finally
            {
                vertexPredecessorRecorder.Detach(bfs);
            }
        }
    }
}
