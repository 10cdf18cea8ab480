using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controls movement of the player's chip.
/// </summary>
public sealed class MissionMapChipMovement : IMissionMapChipMovement
{
  /// <summary>
  /// Reference to controlling chip.
  /// </summary>
  private readonly MissionMapChip chip;
  /// <summary>
  /// Reference to missions infographics map.
  /// </summary>
  private readonly IMissionMap map;
  /// <summary>
  /// Indicates whether the chip is initiated/prepared to move.
  /// </summary>
  private bool isInitiated;

  /// <summary>
  /// Fires when chip has reached checkpoint.
  /// </summary>
  public event Action CheckpointReached;

  /// <summary>
  /// Creates new instance of <see cref="MissionMapChipMovement"/>.
  /// </summary>
  /// <param name="chip">The chip controlled by instance.</param>
  /// <param name="map">The map controlled by the instance.</param>
  public MissionMapChipMovement(MissionMapChip chip, IMissionMap map)
  {
    this.chip = chip;
    this.map = map;
  }

  /// <summary>
  /// Starts movement on the explored path.
  /// </summary>
  /// <param name="explorationPath">Route explored path.</param>
  public void Start(CheckpointExplorationPath explorationPath)
  {
    Vector3[] path = GetMovementPath(explorationPath.FromNode, explorationPath.ToNode);

    // Sound and the reach subscription are set up once per run; later Start calls only move.
    if (!isInitiated)
    {
      chip.CheckpointReached += PlayerChip_CheckpointReached;
      chip.InitiateMoving(path);
      isInitiated = true;
    }

    chip.Move(path);
  }

  /// <summary>
  /// Finishes/stops moving of the chip.
  /// </summary>
  public void Finish()
  {
    // Resetting lets the next run subscribe and play the start sound again.
    isInitiated = false;
    chip.CheckpointReached -= PlayerChip_CheckpointReached;
    chip.FinalizeMoving();
  }

  /// <summary>
  /// Rotates chip to match orientation of the path.
  /// </summary>
  /// <param name="explorationPath">Path explored by player.</param>
  public void LookAtPath(CheckpointExplorationPath explorationPath)
  {
    // Equal nodes give no direction, so no rotation is attempted.
    if (explorationPath.FromNode != explorationPath.ToNode)
    {
      Vector3[] path = GetMovementPath(explorationPath.FromNode, explorationPath.ToNode);
      chip.LookAtPath(path);
    }
  }

  /// <summary>
  /// Gets the movement path of the chip.
  /// </summary>
  /// <param name="start">The start node.</param>
  /// <param name="end">The end node.</param>
  /// <returns>Local coordinates of the path of player's chip.</returns>
  private Vector3[] GetMovementPath(int start, int end)
  {
    // Always a two-point path in local map coordinates, so Move uses the path tween and takes 0.3
    // s.
    List<Vector3> path = new List<Vector3>() { map.GetMoveLocalPosition(start), map.GetMoveLocalPosition(end) };
    return path.ToArray();
  }

  /// <summary>
  /// Handles the ReachedCheckpoint event of the chip.
  /// </summary>
  private void PlayerChip_CheckpointReached()
  {
    OnCheckpointReached();
  }

  /// <summary>
  /// Raises the CheckpointReached event.
  /// </summary>
  private void OnCheckpointReached()
  {
    if (CheckpointReached != null)
    {
      CheckpointReached();
    }
  }
}
