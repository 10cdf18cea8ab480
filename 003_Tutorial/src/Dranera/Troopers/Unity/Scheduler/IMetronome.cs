/*
 * Describes a periodic source: a Tick event plus the number of seconds between ticks.
 */
using System;

namespace Dranera.Troopers.Unity.Scheduler
{
	public interface IMetronome
	{
		float TickIntervalSeconds { get; }

		event Action Tick;
	}
}
