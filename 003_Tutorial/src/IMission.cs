/*
 * Mission state seen from outside: stash, explorer, squad preparation, a safe-leave flag, map
 * visualization data, and desync and expiry events.
 */
using System;

public interface IMission {
	event Action StateDesynchronized;
	event Action Expired;

	IMissionStash Stash { get; }
	IMissionExplorer Explorer { get; }
	bool CanLeaveMissionSafely { get; }
	MissionSquadPreparationController MissionSquadPreparationController { get; }
	IMissionMapVisualizationDataProvider GetVisualizationDataProvidier();
}
