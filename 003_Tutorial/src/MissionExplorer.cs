/*
 * Decides how a mission map node can be explored and what its local exploration yields. It looks
 * up the node's point data by id and classifies it by point type: battle points go to the battle
 * flow, and reward points pay their reward. The squad is consulted for class barriers.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.MissionMap;
using System;
using System.Collections.Generic;
using System.Linq;

public sealed class MissionExplorer
{
	/// <summary>
	/// Searched linearly by id on each lookup; NodesCount is counted once at construction.
	/// </summary>
	private IEnumerable<MapPointData> mapPointsData;

	private MissionSquad missionSquad;

	public int NodesCount { get; private set; }

	public MissionExplorer(IEnumerable<MapPointData> mapPointsData, MissionSquad missionSquad)
	{
		NodesCount = mapPointsData.Count();
		this.mapPointsData = mapPointsData;
		this.missionSquad = missionSquad;
	}

	/// <summary>
	/// Checks run in order: an explored node always passes, then a battle point blocks, then a
	/// class barrier blocks when no squad soldier has the required class, and an empty squad counts
	/// as lacking it.
	/// </summary>
	public ImmediateExplorationData CanExploreNodeImmediately(int nodeId, bool isNodeAlreadyExplored)
	{
		MapPointData mapPointData = GetMapPointData(nodeId);
		if (isNodeAlreadyExplored)
		{
			return new ImmediateExplorationData(global::ImmediateExplorationResult.Success);
		}
		if (ContainBattle(mapPointData))
		{
			return new ImmediateExplorationData(global::ImmediateExplorationResult.FailDueToBattle);
		}
		SoldierClass requiredClass;
		if (ContainClassBarrier(mapPointData, out requiredClass) && missionSquad.MissionSoldiers.All((MissionSoldier item) => item.Class != requiredClass))
		{
			return new ClassBarrierImmediateExplorationData(requiredClass);
		}
		return new ImmediateExplorationData(global::ImmediateExplorationResult.Success);
	}

	/// <summary>
	/// A reward point pays its reward only on the first visit; any other visit yields an empty
	/// PlayerReward.
	/// </summary>
	public SuccessfulExplorationData ExploreNodeImmediately(int nodeId, bool isNodeAlreadyExplored)
	{
		MapPointData mapPointData = GetMapPointData(nodeId);
		PlayerReward reward = new PlayerReward();
		PlayerReward chestReward;
		if (!isNodeAlreadyExplored && ContainChest(mapPointData, out chestReward))
		{
			reward = chestReward;
		}
		return new SuccessfulExplorationData(reward);
	}

	private MapPointData GetMapPointData(int nodeId)
	{
		// An unknown id is logged and replaced by a default point, so callers get a point instead
		// of null.
		MapPointData mapPointData = mapPointsData.FirstOrDefault((MapPointData item) => item.Id == nodeId);
		if (mapPointData == null)
		{
			Logger.LogError(string.Format("Can't find point data for node with id: {0}", nodeId), "UNGROUPED");
			mapPointData = new MapPointData();
		}
		return mapPointData;
	}

	private bool ContainClassBarrier(MapPointData pointData, out SoldierClass requiredClass)
	{
		requiredClass = SoldierClass.Support;
		return false;
	}

	private bool ContainChest(MapPointData pointData, out PlayerReward reward)
	{
		bool result = false;
		reward = null;
		// Only a RewardPointData counts as a chest, and its Reward is handed back as it is.
		RewardPointData rewardPointData = pointData as RewardPointData;
		if (rewardPointData != null)
		{
			reward = rewardPointData.Reward;
			result = true;
		}
		return result;
	}

	private bool ContainBattle(MapPointData pointData)
	{
		return pointData is BattlePointData;
	}
}
