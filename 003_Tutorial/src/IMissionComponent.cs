/*
 * Mission requests, each returning an operation object. They cover setting or updating the
 * fighting squad, starting, instantly completing or leaving a mission, moving along an int path,
 * exploring or rejecting the current point, healing and reviving by soldier id, energy refills,
 * battle wave setup and event campaign sync.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;

public interface IMissionComponent {
	IAsyncOperation<EventArgs> SetFightingSquad(Dictionary<int, int> soldierIds);
	StartMissionOperation StartMission(string campaignId, string missionId, Difficulty difficulty);
	/// <summary>
	/// StartMission returns its own operation type, while instant completion yields
	/// PlayerRewardReceivedEventArgs directly.
	/// </summary>
	IAsyncOperation<PlayerRewardReceivedEventArgs> CompleteMissionInstantly(string campaignId, string missionId, Difficulty difficulty);

	IAsyncOperation<EventArgs> LeaveMission();
	MoveInMissionOperation MoveInMission(IEnumerable<int> path);

	ExploreCurrentMissionPointOperation ExploreCurrentMissionPoint();

	IAsyncOperation<EventArgs> HealSoldier(int soldierId);
	IAsyncOperation<EventArgs> ReviveSoldier(int soldierId);

	IAsyncOperation<EventArgs> RefillEnergy();
	IAsyncOperation<EventArgs> IncreaseEnergy();

	IAsyncOperation<EventArgs> SetupBattleWave(SetupBattleWaveData battleWaveData);

	IAsyncOperation<EventArgs> RejectCurrentMissionPointExploration();

	IAsyncOperation<PvEProgressEventArgs> SynchronizeEventCampaigns();

	IAsyncOperation<EventArgs> UpdateFightingSquad(Dictionary<int, int> soldierIds);
}
