/*
 * StartExploration takes an end node id and returns a NodeExplorationConsequence, and NodeExplored
 * carries ExplorationEventArgs.
 */
using System;

public interface IMissionExplorer {
	event Action<ExplorationEventArgs> NodeExplored;

	MissionState MissionState { get; }

	NodeExplorationConsequence StartExploration(int endNode);
	void ExploreNextRouteNode();
}
