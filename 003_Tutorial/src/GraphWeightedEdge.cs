using System;

using UnityEngine;

/// <summary>
/// Class representing weighted graph edge.
/// </summary>
/// <typeparam name="TVertex">Type of the vertex.</typeparam>
public class GraphWeightedEdge<TVertex> : GraphEdge<TVertex> where TVertex : Component
{
    /// <summary>
    /// Weight of the current edge.
    /// </summary>
    [Tooltip("Weight of the graph edge.")]
    [SerializeField]
    private float weight;

    /// <summary>
    /// Gets the weight.
    /// </summary>
    /// <value>The weight.</value>
    public float Weight
    {
        // The weight is not validated and is zero unless set in the Inspector.
        get
        {
            return weight;
        }
    }
}
