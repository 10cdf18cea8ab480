using UnityEngine;
using System;

/// <summary>
/// Describes exploration state beginning.
/// </summary>
public sealed class NodeExplorationStartedEventArgs : EventArgs
{
    /// <summary>
    /// Creates new instance of <see cref="NodeExplorationStartedEventArgs"/>.
    /// </summary>
    /// <param name="node">Exploring node.</param>
    public NodeExplorationStartedEventArgs(int node)
    {
        // Node is the requested next checkpoint, raised before the explorer explores it.
        Node = node;
    }

    /// <summary>
    /// Gets exploring node.
    /// </summary>
    public int Node { get; private set; }
}
