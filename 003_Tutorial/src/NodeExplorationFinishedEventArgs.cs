using System;
using UnityEngine;

/// <summary>
/// Describes finished exploration state.
/// </summary>
public sealed class NodeExplorationFinishedEventArgs : EventArgs
{
    /// <summary>
    /// Creates new instance of <see cref="NodeExplorationFinishedEventArgs"/>.
    /// </summary>
    /// <param name="node">Explored node.</param>
    /// <param name="isNodeExplored">Is node explored?</param>
    public NodeExplorationFinishedEventArgs(int node, bool isNodeExplored)
    {
        // Node is the mission's current node after the step, not the requested target.
        Node = node;
        IsNodeExplored = isNodeExplored;
    }

    /// <summary>
    /// Gets explored node.
    /// </summary>
    public int Node { get; private set; }
    /// <summary>
    /// Gets value that describes node explored state.
    /// </summary>
    public bool IsNodeExplored { get; private set; }
}
