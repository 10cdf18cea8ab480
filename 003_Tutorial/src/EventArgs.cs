using System;
using UnityEngine;

/// <summary>
/// Stores route positions.
/// </summary>
public sealed class CheckpointExplorationPath
{
    /// <summary>
    /// Creates new instance of <see cref="CheckpointExplorationPath"/>.
    /// </summary>
    /// <param name="fromNode">Start node of the path.</param>
    /// <param name="toNode">End node of the path.</param>
    public CheckpointExplorationPath(int fromNode, int toNode)
    {
        // FromNode may equal ToNode; LookAtPath then does nothing.
        FromNode = fromNode;
        ToNode = toNode;
    }

    /// <summary>
    /// Start node of the path.
    /// </summary>
    public int FromNode { get; private set; }
    /// <summary>
    /// End node of the path.
    /// </summary>
    public int ToNode { get; private set; }
}

/// <summary>
/// Describes exploration being stopped.
/// </summary>
public sealed class ExplorationAbortedEventArgs : EventArgs
{
    /// <summary>
    /// Creates new instance of <see cref="ExplorationAbortedEventArgs"/>.
    /// </summary>
    /// <param name="consequence">Reason of the exploration abort.</param>
    public ExplorationAbortedEventArgs(NodeExplorationConsequence consequence)
    {
        // Sent on every route end, not only real aborts; the consequence says why it ended.
        Consequence = consequence;
    }

    /// <summary>
    /// Reason of the exploration abort.
    /// </summary>
    public NodeExplorationConsequence Consequence { get; private set; }
}

/// <summary>
/// Describes that exploration is finished.
/// </summary>
public sealed class ExplorationFinishedEventArgs : EventArgs
{
    /// <summary>
    /// Creates new instance of <see cref="ExplorationFinishedEventArgs"/>.
    /// </summary>
    /// <param name="hasBattleStarted"> Has the battle started?</param>
    public ExplorationFinishedEventArgs(bool hasBattleStarted)
    {
        // True only when the final exploration result was Battle.
        HasBattleStarted = hasBattleStarted;
    }

    /// <summary>
    /// Gets a value indicating whether battle has begun.
    /// </summary>
    public bool HasBattleStarted { get; private set; }
}
