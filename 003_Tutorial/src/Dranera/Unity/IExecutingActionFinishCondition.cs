/*
 * A condition that callers can poll through IsConditionSatisfied or observe through the
 * ConditionSatisfied event.
 */
using System;

namespace Dranera.Unity
{
	public interface IExecutingActionFinishCondition
	{
		event Action ConditionSatisfied;
		bool IsConditionSatisfied { get; }
	}
}
