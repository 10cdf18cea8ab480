/*
 * Result of the immediate node check, of kind FailDueToClassBarrier, that also names the soldier
 * class needed to pass the node.
 */
using Dranera.Troopers.Common;

public class ClassBarrierImmediateExplorationData : ImmediateExplorationData
{
	public SoldierClass RequiredClass { get; private set; }

	public ClassBarrierImmediateExplorationData(SoldierClass requiredClass)
		: base(global::ImmediateExplorationResult.FailDueToClassBarrier)
	{
		RequiredClass = requiredClass;
	}
}
