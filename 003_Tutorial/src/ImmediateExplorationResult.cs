/// <summary>
/// Result of an immediate exploration: success, or failure caused by a battle or a class barrier.
/// </summary>
public enum ImmediateExplorationResult {
	Success,
	FailDueToBattle,
	FailDueToClassBarrier
}
