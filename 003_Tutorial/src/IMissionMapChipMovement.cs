/*
 * Start and LookAtPath take a CheckpointExplorationPath, Finish takes nothing, and
 * CheckpointReached is the only event.
 */
using System;

public interface IMissionMapChipMovement {
	event Action CheckpointReached;

	void Start(CheckpointExplorationPath path);
	void Finish();
	void LookAtPath(CheckpointExplorationPath path);
}
