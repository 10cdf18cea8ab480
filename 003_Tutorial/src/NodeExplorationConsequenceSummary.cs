/// <summary>
/// Summary of a node exploration consequence; None is 0.
/// </summary>
public enum NodeExplorationConsequenceSummary {
	None,
	OutOfEnergy,
	FinishPoint,
	ClassBarrier,
	CanExploreNextNode,
	NoAliveSoldiers
}
