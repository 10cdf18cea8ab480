using System;
using UnityEngine;

/// <summary>
/// Class representing graph edge with two elements.
/// </summary>
/// <typeparam name="TVertex">Type of the vertex.</typeparam>
public class GraphEdge<TVertex> : MonoBehaviour where TVertex : Component
{
    /// <summary>
    /// Start vertex of the edge.
    /// </summary>
    [Tooltip("Start vertex of the graph edge.")]
    [SerializeField]
    private TVertex edgeStart;

    /// <summary>
    /// Ending vertex of the edge.
    /// </summary>
    [Tooltip("Ending vertex of the graph edge.")]
    [SerializeField]
    private TVertex edgeEnd;

    /// <summary>
    /// Gets the start.
    /// </summary>
    /// <value>The start.</value>
    public TVertex Start
    {
        get
        {
            return edgeStart;
        }
    }

    /// <summary>
    /// Gets the end.
    /// </summary>
    /// <value>The end.</value>
    public TVertex End
    {
        get
        {
            return edgeEnd;
        }
    }

    /// <summary>
    /// Both ends are checked at load, so a half-configured edge fails immediately instead of at
    /// first use. Unity's == null also catches destroyed references.
    /// </summary>
    private void Awake()
    {
        if (edgeStart == null || edgeEnd == null)
        {
            var message = string.Format(
                "The edge {0} is not initialized properly. There must be specified both end and start vertexes.",
                gameObject.name);
            throw new MissingReferenceException(message);
        }
    }
}
