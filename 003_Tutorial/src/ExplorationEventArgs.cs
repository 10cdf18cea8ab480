/*
 * Event payload for Mission.NodeExplored that pairs what was found at a node with the consequence
 * for the rest of the route.
 */
using System;

public sealed class ExplorationEventArgs : EventArgs
{
	public ExplorationData ExplorationData { get; private set; }

	public NodeExplorationConsequence Consequence { get; private set; }

	public ExplorationEventArgs(ExplorationData explorationData, NodeExplorationConsequence consequence)
	{
		ExplorationData = explorationData;
		Consequence = consequence;
	}
}
