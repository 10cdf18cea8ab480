/*
 * Runs the client side of a PvE campaign mission. Update rebuilds all map, squad, progress and
 * reward state from a server snapshot and marks the mission started. StartExploration plans a
 * route toward a target node and sends it as one move request, and ExploreNextRouteNode then walks
 * that route one node at a time. Nodes without a battle are resolved locally and reported through
 * NodeExplored. A battle node waits until both the move reply with its battle setup and the walk
 * have reached it, and battle outcomes from the BattleExplorer events either mark the node
 * explored or move the squad back. LeaveMission pays out any pending battle reward and, once the
 * finish is explored, the stash.
 */
using Dranera.Troopers.Common;
using System;
using System.Collections.Generic;
using System.Linq;

public sealed class Mission : IMission, IMissionExplorer
{
	/// <summary>
	/// Battle setup taken from a move reply; it is held until the walk reaches the battle node,
	/// then consumed once by StartBattleExploration and reset to null.
	/// </summary>
	private BattleExplorationData battleExplorationData;

	/// <summary>
	/// Node ids planned by StartExploration that are still to be walked, in route order;
	/// ExploreNextRouteNode dequeues the head, and GetConsequenceData reports the head as the next
	/// node.
	/// </summary>
	private readonly Queue<int> currentRouteNodes = new Queue<int>();

	private MissionMapNavigator missionMapNavigator;

	private MissionExplorer missionExplorer;

	private int finishNodeId;

	private int currentNodeId;

	private List<int> discoveredNodes;

	private List<int> exploredNodes;

	/// <summary>
	/// Null when the snapshot had no previous point, in which case RollbackToPreviousPoint falls
	/// back to startNodeId.
	/// </summary>
	private int? previousNodeId;

	private int startNodeId;

	/// <summary>
	/// Pending state of the current node: a BattleExplorationData while a battle is open, a
	/// SuccessfulExplorationData holding a battle reward not yet paid, or null.
	/// </summary>
	private ExplorationData unprocessedCurrentPointExplorationData;

	private readonly IBattleExplorer battleExplorer;

	private readonly IMissionActivatableComponent[] missionActivatableComponents;

	private readonly IMissionComponent missionNetworkComponent;

	private readonly MissionSquad missionSquad;

	private readonly Player player;

	private readonly PvEProgress pveProgress;

	private bool isMissionStarted;

	/// <summary>
	/// Set when the walk reaches a battle node before the move reply has delivered its setup;
	/// MoveInMissionOperation_Succeeded then starts the battle as soon as the data arrives.
	/// </summary>
	private bool isWaitingForBattleData;

	/// <summary>
	/// Why StartExploration stopped planning; GetConsequenceData reports it only once the route
	/// queue is empty.
	/// </summary>
	private NodeExplorationConsequenceSummary lastRouteNodeExploreConsequenceSummary;

	private MissionMapVisualizationDataProvider mapVisualizationDataProvidier;

	private MissionRewardApplier missionRewardApplier;

	private MissionStash missionStash;

	/// <summary>
	/// Read only by the error log in ExploreNextRouteNode, together with
	/// debugUpdateAfterStartExploration.
	/// </summary>
	private NodeExplorationConsequenceSummary debugPrevExploreConsequenceSummary;

	private bool debugUpdateAfterStartExploration;

	public event Action<ExplorationEventArgs> NodeExplored;

	public MissionState MissionState
	{
		get
		{
			// Builds a new object on each read, but the node lists are the live lists and not
			// copies, so later exploration changes what an earlier MissionState shows.
			return new MissionState{CurrentNode = currentNodeId, DiscoveredNodes = discoveredNodes, ExploredNodes = exploredNodes, CurrentPointExplorationData = unprocessedCurrentPointExplorationData};
		}
	}

	private int EnergyForStepValue
	{
		get
		{
			return GetPvEConfiguration().GetCampaignEnergyPerStepRequired(MissionKey.CampaignId, MissionKey.Difficulty);
		}
	}

	private bool IsMissionCompleted
	{
		get
		{
			// True once the finish node is discovered; IsMissionExplored below requires the finish
			// node to be explored.
			return discoveredNodes.Contains(finishNodeId);
		}
	}

	private bool IsMissionExplored
	{
		get
		{
			return exploredNodes.Contains(finishNodeId);
		}
	}

	private bool IsMissionFullDiscovered
	{
		get
		{
			return discoveredNodes.Count() == missionExplorer.NodesCount;
		}
	}

	private bool IsMissionFullDiscoveredThisTime
	{
		get
		{
			// Uses the explored list, so it is true when the explored ids number as many as the
			// map's points.
			return exploredNodes.Count() == missionExplorer.NodesCount;
		}
	}

	public bool IsMissionStarted
	{
		get
		{
			return isMissionStarted;
		}
		set
		{
			// Every assignment, even one that repeats the current value, activates or deactivates
			// both components in missionActivatableComponents.
			isMissionStarted = value;
			if (isMissionStarted)
			{
				ActivateMissionComponents();
			}
			else
			{
				DeactivateMissionComponents();
			}
		}
	}

	public CampaignMissionKey MissionKey { get; private set; }

	public MissionLocationName MissionLocationName
	{
		get
		{
			return GetPvEConfiguration().GetMissionLocationName(MissionKey);
		}
	}

	public IMissionExplorer Explorer
	{
		get
		{
			return this;
		}
	}

	public IMissionStash Stash
	{
		get
		{
			return missionStash;
		}
	}

	public bool CanLeaveMissionSafely
	{
		get
		{
			// Holds after the finish node is explored, the same condition under which LeaveMission
			// pays out the stash.
			return IsMissionExplored;
		}
	}

	public MissionSquadPreparationController MissionSquadPreparationController { get; private set; }

	public event Action Expired;

	public event Action StateDesynchronized;

	public Mission(IMissionComponent missionNetworkComponent, Player player, PvEProgress pveProgress)
	{
		this.missionNetworkComponent = missionNetworkComponent;
		this.player = player;
		this.pveProgress = pveProgress;
		// Kept in a local because the same instance is also one of the activatable components
		// below.
		BattleExplorer battleExplorer = new BattleExplorer(missionNetworkComponent);
		this.battleExplorer = battleExplorer;
		this.battleExplorer.BattleWaveExplored += BattleExplorer_BattleWaveExplored;
		this.battleExplorer.BattleLeft += BattleExplorer_BattleLeft;
		this.missionSquad = new MissionSquad();
		this.MissionSquadPreparationController = new MissionSquadPreparationController(pveProgress, player.GetInventoryAccess<ConsumableItem>(), missionNetworkComponent, missionSquad, player.Energy);
		this.missionActivatableComponents = new IMissionActivatableComponent[2] { this.MissionSquadPreparationController, battleExplorer };
		missionStash = new MissionStash();
		// Goes through the setter, so both components start deactivated until Update marks the
		// mission started.
		IsMissionStarted = false;
		isWaitingForBattleData = false;
	}

	/// <summary>
	/// Plans a route from the current node to endNode and sends the walkable part as one move
	/// request; returns either the next node to walk or the reason no node was queued.
	/// </summary>
	public NodeExplorationConsequence StartExploration(int endNode)
	{
		debugUpdateAfterStartExploration = false;
		currentRouteNodes.Clear();
		lastRouteNodeExploreConsequenceSummary = NodeExplorationConsequenceSummary.None;
		// Before Update starts the mission, this returns None at the current node, because the
		// queue and summary were just reset.
		if (!IsMissionStarted)
		{
			return GetConsequenceData();
		}
		if (!IsNodeAlreadyExplored(currentNodeId))
		{
			Logger.LogError(string.Format("Can't move from unexplored node. Current node id: {0}", currentNodeId), "UNGROUPED");
		}
		// Cumulative cost of the route, where explored nodes cost 0: with 5 per step and 12
		// energy, three unexplored nodes give totals 5, 10 and 15, so planning stops at the third
		// with two nodes queued.
		float routeEnergy = 0f;
		missionMapNavigator.StartBuildRoute(currentNodeId, endNode);
		int nextNodeId;
		while (missionMapNavigator.TryGetNextRouteNode(out nextNodeId))
		{
			routeEnergy += GetEnergyForVisitingNode(nextNodeId);
			// The squad and energy checks run before the node check, so the node that fails them
			// is not queued.
			if (!missionSquad.HasAliveSoldiers())
			{
				lastRouteNodeExploreConsequenceSummary = NodeExplorationConsequenceSummary.NoAliveSoldiers;
				break;
			}
			if (!HasAnotherEnergy(routeEnergy))
			{
				lastRouteNodeExploreConsequenceSummary = NodeExplorationConsequenceSummary.OutOfEnergy;
				break;
			}
			ImmediateExplorationData immediateExplorationData = missionExplorer.CanExploreNodeImmediately(nextNodeId, IsNodeAlreadyExplored(nextNodeId));
			if (immediateExplorationData.ImmediateExplorationResult != ImmediateExplorationResult.Success)
			{
				switch (immediateExplorationData.ImmediateExplorationResult)
				{
				case ImmediateExplorationResult.FailDueToBattle:
					// A battle node is queued so the move reaches it, but planning ends there; the
					// queue is then non-empty, so GetConsequenceData reports CanExploreNextNode.
					currentRouteNodes.Enqueue(nextNodeId);
					lastRouteNodeExploreConsequenceSummary = NodeExplorationConsequenceSummary.None;
					break;
				case ImmediateExplorationResult.FailDueToClassBarrier:
					// A class barrier node is not queued, so the route ends one node before it.
					lastRouteNodeExploreConsequenceSummary = NodeExplorationConsequenceSummary.ClassBarrier;
					break;
				default:
					throw new ArgumentOutOfRangeException(string.Format("{0} handler does not exist.", immediateExplorationData.ImmediateExplorationResult));
				}
				break;
			}
			currentRouteNodes.Enqueue(nextNodeId);
			// Reaching the finish for the first time ends the route on it; once the finish is
			// explored, later routes can pass through it.
			if (nextNodeId.Equals(finishNodeId) && !IsMissionExplored)
			{
				lastRouteNodeExploreConsequenceSummary = NodeExplorationConsequenceSummary.FinishPoint;
				break;
			}
		}
		// An empty queue sends nothing, so no move reply and no battle setup follow.
		SendMoveRequest(currentRouteNodes);
		return GetConsequenceData();
	}

	/// <summary>
	/// Walks one queued node: it records the previous position for rollback, deducts the node's
	/// energy, then resolves the node locally or hands it to the battle flow.
	/// </summary>
	public void ExploreNextRouteNode()
	{
		// A battle node must be resolved before the walk continues.
		if (isWaitingForBattleData)
		{
			Logger.LogError("Cant explore next node due to previous node with battle should be explored.", "UNGROUPED");
			return;
		}
		if (!currentRouteNodes.Any())
		{
			Logger.LogError(string.Format("All route nodes has been explored. Last fired consequence: {0}. Relogin after exploration start : {1} ", debugPrevExploreConsequenceSummary, debugUpdateAfterStartExploration), "UNGROUPED");
			return;
		}
		previousNodeId = currentNodeId;
		currentNodeId = currentRouteNodes.Dequeue();
		// Energy is deducted per step here, although StartExploration only compared the route
		// total with the balance.
		player.Energy.RemoveEnergy(GetEnergyForVisitingNode(currentNodeId));
		unprocessedCurrentPointExplorationData = null;
		ImmediateExplorationData immediateExplorationData = missionExplorer.CanExploreNodeImmediately(currentNodeId, IsNodeAlreadyExplored(currentNodeId));
		if (immediateExplorationData.ImmediateExplorationResult == ImmediateExplorationResult.Success)
		{
			ExploreCurrentNodeImmediately();
		}
		else
		{
			ExploreCurrentNodeRemotely(immediateExplorationData.ImmediateExplorationResult);
		}
	}

	public IMissionMapVisualizationDataProvider GetVisualizationDataProvidier()
	{
		return mapVisualizationDataProvidier;
	}

	public void Update(MissionData missionData)
	{
		// Set even for a null snapshot; only the error log in ExploreNextRouteNode reads it.
		debugUpdateAfterStartExploration = true;
		if (missionData != null)
		{
			// A snapshot replaces all local progress, so any planned route and any wait for battle
			// data are dropped.
			isWaitingForBattleData = false;
			IsMissionStarted = true;
			currentRouteNodes.Clear();
			missionStash.UpdateStash(missionData.MissionStateData.Stash);
			missionMapNavigator = new MissionMapNavigator(missionData.MissionMap.GraphData);
			// The squad must be built before MissionExplorer, which reads its soldiers for class
			// barrier checks.
			missionSquad.InitializeMissionSquad(missionData.MissionStateData.AllSoldiers, player.Army.GetSoldiers().Select((PlayerSoldier s) => (ISoldier)s).ToArray());
			missionExplorer = new MissionExplorer(missionData.MissionMap.PointsData.AllPoints, missionSquad);
			startNodeId = missionData.MissionMap.PointsData.StartPointId;
			finishNodeId = missionData.MissionMap.PointsData.FinishPointId;
			// MissionKey must be set before the reward provider, the progress lookups and the
			// energy cost, because they all read it.
			MissionKey = new CampaignMissionKey(missionData.MissionStateData.CampaignId, missionData.MissionStateData.MissionId, missionData.MissionStateData.CampaignDifficulty);
			mapVisualizationDataProvidier = new MissionMapVisualizationDataProvider(missionData.MissionMap.VisualizationData, missionData.MissionMap.InteractionObjectsData);
			currentNodeId = missionData.MissionStateData.CurrentPointId;
			previousNodeId = missionData.MissionStateData.PreviousPointId;
			discoveredNodes = new List<int>(missionData.MissionStateData.DiscoveredPoints);
			exploredNodes = new List<int>(missionData.MissionStateData.ExploredPoints);
			MissionRewardProvider missionRewardProvider = new MissionRewardProvider(GetPvEConfiguration(), MissionKey);
			missionRewardApplier = new MissionRewardApplier(player, GetMissionStatusProgress(), GetCampaignStatusProgress(), missionStash, missionRewardProvider);
			// A battle that is open in the snapshot becomes the pending data, so
			// MissionState.IsBattleActive reports it after a reload.
			unprocessedCurrentPointExplorationData = CreateUnprocessedCurrentPointExplorationData(missionData.MissionStateData.CurrentBattle);
			pveProgress.UpdateMissionStatus(MissionKey, GetMissionStatusProgress());
			// Raised last, once every field reflects the snapshot.
			OnStateDesynchronized();
		}
	}

	public void LeaveMission()
	{
		// After the first call the mission is no longer started, so later calls pay nothing and
		// the pending reward and stash are paid at most once per Update.
		if (IsMissionStarted)
		{
			IsMissionStarted = false;
			ApplyUnprocessedReward();
			if (IsMissionExplored)
			{
				missionRewardApplier.ApplyStash();
			}
		}
	}

	public void SetMissionExpired()
	{
		LeaveMission();
		OnExpired();
	}

	private void ExploreCurrentNodeImmediately()
	{
		// The reward is read with the explored flag taken before SetNodeExplored, so a chest pays
		// only on the first visit; the applier is filled afterwards and sees progress that
		// includes this node.
		SuccessfulExplorationData successfulExplorationData = missionExplorer.ExploreNodeImmediately(currentNodeId, IsNodeAlreadyExplored(currentNodeId));
		NodeExplorationConsequence consequence = GetConsequenceData();
		SetNodeExplored(currentNodeId);
		missionRewardApplier.FillExplorationData(successfulExplorationData, GetMissionStatusProgress());
		OnNodeExplored(new ExplorationEventArgs(successfulExplorationData, consequence));
	}

	private void ExploreCurrentNodeRemotely(ImmediateExplorationResult immediateExplorationResult)
	{
		// The move reply and the walk may arrive in either order: if the setup is already stored
		// the battle starts now, otherwise the flag lets the reply start it.
		if (immediateExplorationResult == ImmediateExplorationResult.FailDueToBattle)
		{
			if (battleExplorationData != null)
			{
				StartBattleExploration();
			}
			else
			{
				isWaitingForBattleData = true;
			}
		}
		else
		{
			Logger.LogError(string.Format("Can't handle immediate exploration fail {0}", immediateExplorationResult), "UNGROUPED");
		}
	}

	/// <summary>
	/// If the queue is non-empty, returns CanExploreNextNode with the queue's head; if it is empty,
	/// returns the last stop summary at the current node.
	/// </summary>
	private NodeExplorationConsequence GetConsequenceData()
	{
		if (currentRouteNodes.Any())
		{
			return new NodeExplorationConsequence(NodeExplorationConsequenceSummary.CanExploreNextNode, currentRouteNodes.First());
		}
		return new NodeExplorationConsequence(lastRouteNodeExploreConsequenceSummary, currentNodeId);
	}

	private int GetEnergyForVisitingNode(int nodeId)
	{
		return IsNodeAlreadyExplored(nodeId) ? 0 : EnergyForStepValue;
	}

	private bool IsNodeAlreadyExplored(int nodeId)
	{
		return exploredNodes.Contains(nodeId);
	}

	/// <summary>
	/// Adds the node to both lists without duplicates, then pushes the recalculated progress into
	/// pveProgress.
	/// </summary>
	private void SetNodeExplored(int exploredNodeId)
	{
		if (!exploredNodes.Contains(exploredNodeId))
		{
			exploredNodes.Add(exploredNodeId);
		}
		if (!discoveredNodes.Contains(exploredNodeId))
		{
			discoveredNodes.Add(exploredNodeId);
		}
		pveProgress.UpdateMissionStatus(MissionKey, GetMissionStatusProgress());
	}

	private void StartBattleExploration()
	{
		// Consumes the stored setup, so the same battle is announced once, through the same
		// NodeExplored event as local exploration.
		isWaitingForBattleData = false;
		BattleExplorationData explorationData = battleExplorationData;
		battleExplorationData = null;
		OnNodeExplored(new ExplorationEventArgs(explorationData, new NodeExplorationConsequence(NodeExplorationConsequenceSummary.None, currentNodeId)));
	}

	private void OnNodeExplored(ExplorationEventArgs e)
	{
		debugPrevExploreConsequenceSummary = e.Consequence.Summary;
		Action<ExplorationEventArgs> nodeExplored = this.NodeExplored;
		if (nodeExplored != null)
		{
			nodeExplored(e);
		}
	}

	private void BattleExplorer_BattleLeft()
	{
		// Leaving a battle drops the open battle and returns the squad to the node it walked from.
		unprocessedCurrentPointExplorationData = null;
		RollbackToPreviousPoint();
	}

	private void BattleExplorer_BattleWaveExplored(BattleExplorationOutcomeData args)
	{
		unprocessedCurrentPointExplorationData = null;
		if (args.IsSuccess)
		{
			// A won wave marks the node explored and keeps its reward pending until LeaveMission
			// or the next step.
			SetNodeExplored(currentNodeId);
			unprocessedCurrentPointExplorationData = CreateUnprocessedCurrentPointExplorationData(args.CurrentReward);
		}
		else if (args.SimulationInfo != null && args.SimulationInfo.BattleWaveInfo.AttackerSquad.BattleWaveResult != BattleWaveResult.Draw)
		{
			// Reached only when a lost wave has simulation info that is not a draw; a draw or
			// missing info keeps the position and leaves nothing pending.
			RollbackToPreviousPoint();
			unprocessedCurrentPointExplorationData = CreateUnprocessedCurrentPointExplorationData(args.CurrentReward);
		}
	}

	private void MoveInMissionOperation_Succeeded(MoveInMissionEventArgs e)
	{
		// Only the first battle outcome in the reply is used; a reply without one leaves any
		// stored setup in place.
		BattleExplorationOutcomeData battleExplorationOutcomeData = (BattleExplorationOutcomeData)e.ExplorationOutcomes.FirstOrDefault((ExplorationOutcomeData item) => item is BattleExplorationOutcomeData);
		if (battleExplorationOutcomeData != null)
		{
			BattleContext battleContext = new BattleContext(battleExplorer, missionSquad, battleExplorationOutcomeData.BattleWavePreparingState, this.MissionSquadPreparationController);
			battleExplorationData = new BattleExplorationData(battleContext);
			if (isWaitingForBattleData)
			{
				StartBattleExploration();
			}
		}
	}

	private void ActivateMissionComponents()
	{
		IMissionActivatableComponent[] array = missionActivatableComponents;
		foreach (IMissionActivatableComponent missionActivatableComponent in array)
		{
			missionActivatableComponent.Activate();
		}
	}

	private void ApplyUnprocessedReward()
	{
		// Only a won battle's reward is pending as SuccessfulExplorationData, so an open battle
		// pays nothing here.
		SuccessfulExplorationData successfulExplorationData = unprocessedCurrentPointExplorationData as SuccessfulExplorationData;
		if (successfulExplorationData != null)
		{
			successfulExplorationData.MissionRewardsContainer.ApplyReward();
		}
	}

	private ExplorationData CreateUnprocessedCurrentPointExplorationData(PlayerReward currentBattleReward)
	{
		SuccessfulExplorationData successfulExplorationData = new SuccessfulExplorationData(currentBattleReward);
		missionRewardApplier.FillExplorationData(successfulExplorationData, GetMissionStatusProgress());
		return successfulExplorationData;
	}

	private ExplorationData CreateUnprocessedCurrentPointExplorationData(BattleWavePreparingStateData currentBattle)
	{
		// A null battle means no battle is open, and the result is null.
		ExplorationData explorationData = null;
		if (currentBattle != null)
		{
			BattleContext battleContext = new BattleContext(battleExplorer, missionSquad, currentBattle, this.MissionSquadPreparationController);
			explorationData = new BattleExplorationData(battleContext);
		}
		return explorationData;
	}

	private void DeactivateMissionComponents()
	{
		IMissionActivatableComponent[] array = missionActivatableComponents;
		foreach (IMissionActivatableComponent missionActivatableComponent in array)
		{
			missionActivatableComponent.Deactivate();
		}
	}

	private CampaignStatusProgress GetCampaignStatusProgress()
	{
		return pveProgress.GetCampaignStatusProgressForMission(MissionKey);
	}

	private MissionStatusProgress GetMissionStatusProgress()
	{
		return new MissionStatusProgress(IsMissionCompleted, IsMissionFullDiscovered, IsMissionExplored, IsMissionFullDiscoveredThisTime);
	}

	private PvEConfiguration GetPvEConfiguration()
	{
		// A new provider is built on every call.
		GameConfigProvider gameConfigProvider = new GameConfigProvider();
		return gameConfigProvider.PvEConfiguration;
	}

	private bool HasAnotherEnergy(float neededEnergy)
	{
		// Compared with the route's cumulative cost, not with a single step.
		return player.Energy.Amount >= neededEnergy;
	}

	private void OnExpired()
	{
		Action expired = this.Expired;
		if (expired != null)
		{
			expired();
		}
	}

	private void OnStateDesynchronized()
	{
		Action stateDesynchronized = this.StateDesynchronized;
		if (stateDesynchronized != null)
		{
			stateDesynchronized();
		}
	}

	private void RollbackToPreviousPoint()
	{
		// Without a previous point the squad returns to the start node.
		currentNodeId = (previousNodeId.HasValue ? previousNodeId.Value : startNodeId);
	}

	private void SendMoveRequest(Queue<int> queue)
	{
		if (queue.Count > 0)
		{
			MoveInMissionOperation moveInMissionOperation = missionNetworkComponent.MoveInMission(queue.ToArray());
			// Subscribes once per request, and each reply is handled by
			// MoveInMissionOperation_Succeeded.
			moveInMissionOperation.Succeeded += MoveInMissionOperation_Succeeded;
			moveInMissionOperation.Send();
		}
	}
}
