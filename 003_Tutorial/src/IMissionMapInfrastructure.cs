/*
 * Mission map exploration readiness and progress flags, plus a BattleStarted event.
 */
using System;

public interface IMissionMapInfrastructure {
	event Action BattleStarted;

	bool IsExplorationReady { get; }
	bool IsExplorationInProgress { get; }
}
