/*
 * Describes a tutorial part: its id, priority, permission to skip, start and skip conditions, and
 * its steps held in list order.
 */
using System.Collections.Generic;

namespace Tutorial
{
	public interface ITutorialPartData
	{
		bool CanSkip { get; }

		string Id { get; }

		int Priority { get; }

		ITutorialConditionData SkipCondition { get; }

		ITutorialConditionData StartCondition { get; }

		IList<ITutorialStepData> Steps { get; }
	}
}
