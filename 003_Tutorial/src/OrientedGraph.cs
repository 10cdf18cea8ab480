using System.Collections.Generic;

using UnityEngine;
using System;

/// <summary>
/// Class representing oriented graph with genericly typified elements.
/// </summary>
/// <typeparam name="TEdge">Uses GraphEdge with specified generic.</typeparam>
/// <typeparam name="TVertex">Generic vertex.</typeparam>
public class OrientedGraph<TEdge, TVertex> : MonoBehaviour
    where TEdge : GraphEdge<TVertex>
    where TVertex : Component
{
    /// <summary>
    /// Array of vertexes the graph consists of.
    /// </summary>
    [Tooltip("Array of vertexes the graph consists of.")]
    [SerializeField]
    private TEdge[] edges;

    /// <summary>
    /// Gets the vertices of the oriented graph.
    /// </summary>
    /// <returns>Vertices of the graph</returns>
    public List<TVertex> GetVertices()
    {
        // Each vertex is listed once, in order of first mention, with an edge's start before its
        // end. Contains is a linear scan, so the cost grows with edges times vertices.
        var availableVertices = new List<TVertex>(this.edges.Length);

        for (var index = 0; index < this.edges.Length; index++)
        {
            var edge = this.edges[index];
            var start = edge.Start;
            if (!availableVertices.Contains(start))
            {
                availableVertices.Add(start);
            }

            var end = edge.End;
            if (!availableVertices.Contains(end))
            {
                availableVertices.Add(end);
            }
        }

        return availableVertices;
    }

    /// <summary>
    /// Gets the list of end vertices connected to specified start vertex.
    /// </summary>
    /// <param name="startVertex">Start vertex to find directions.</param>
    /// <param name="matchEdge">Optional predicate to match an edge.</param>
    /// <returns>List of vertices.</returns>
    public List<TVertex> GetDirections(TVertex startVertex, Predicate<TEdge> matchEdge = null)
    {
        var ends = new List<TVertex>(this.edges.Length);

        for (var index = 0; index < this.edges.Length; index++)
        {
            var edge = this.edges[index];
            // The predicate filters edges before the start vertex is compared.
            var edgeCanBeAccepted = matchEdge == null || matchEdge(edge);
            if (edgeCanBeAccepted)
            {
                // Only the same component instance matches, not an equal one.
                if (object.ReferenceEquals(startVertex, edge.Start))
                {
                    // Parallel edges add the same end more than once. Unlike GetVertices, there is
                    // no de-duplication here. The list is empty when nothing matches.
                    ends.Add(edge.End);
                }
            }
        }

        return ends;
    }

    /// <summary>
    /// Gets the root vertices to the specified end vertex.
    /// </summary>
    /// <param name="endVertex">End vertex to find nearest roots.</param>
    /// <param name="matchEdge">Optional predicate to match an edge.</param>
    /// <returns>List of vertices.</returns>
    public IList<TVertex> GetRoots(TVertex endVertex, Predicate<TEdge> matchEdge = null)
    {
        var roots = new List<TVertex>(this.edges.Length);

        for (var index = 0; index < this.edges.Length; index++)
        {
            var edge = this.edges[index];
            var edgeCanBeAccepted = matchEdge == null || matchEdge(edge);
            if (edgeCanBeAccepted)
            {
                // Mirrors GetDirections: it matches the end instance, returns starts, keeps
                // duplicates, and returns an empty list when nothing matches.
                if (object.ReferenceEquals(endVertex, edge.End))
                {
                    roots.Add(edge.Start);
                }
            }
        }

        return roots;
    }
}
