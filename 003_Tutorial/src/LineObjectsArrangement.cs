using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Arranges objects one after another along the local X axis.
/// </summary>
public sealed class LineObjectsArrangement
{
    private readonly bool centered;
    private readonly float distanceBetweenSlots = 1f;

    /// <summary>
    /// Initializes a new instance of the <see cref="LineObjectsArrangement"/> class.
    /// </summary>
    /// <param name="distance">The distance between neighbour objects.</param>
    /// <param name="centered">If set to <c>true</c> the line is centered around the origin.</param>
    public LineObjectsArrangement(float distance, bool centered)
    {
        distanceBetweenSlots = distance;
        this.centered = centered;
    }

    /// <summary>
    /// Places the objects in the line in the passed order.
    /// </summary>
    public void Reposition<T>(IList<T> orderedObjects) where T : Component
    {
        for (var i = 0; i < orderedObjects.Count; i++)
        {
            var item = orderedObjects[i];
            // The integer division centers on the middle index: for 4 items at distance 1, the
            // offsets are -2, -1, 0, 1, so even counts lean one slot to the negative side.
            var offset = centered ? (i - orderedObjects.Count / 2) * distanceBetweenSlots : i * distanceBetweenSlots;
            item.transform.localPosition = new Vector3(offset, 0f, 0f);
        }
    }
}
