/*
 * Creates the PvE and mission request operations: squad setup, starting or instantly completing a
 * mission, moving and exploring within it, leaving, healing and reviving soldiers, energy refills,
 * battle wave setup and special campaign sync. Each method logs and combines the current game's
 * server address with a path. It then returns a new operation that shares this component's web
 * client, failure handler and offers handler; none of the methods sends the request itself. The
 * endpoints are split across /api/pve, /api/mission and /api/players paths. Input travels in the
 * URL, as a body set before return, or through an operation constructor.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;
using System;
using System.Collections.Generic;

public class MissionComponent : RestComponent, IMissionComponent
{
    /// <summary>
    /// Shared by every operation built here.
    /// </summary>
    private readonly IOffersSynchronizationHandler offersSynchronizationHandler;

    public MissionComponent(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler) :
        base(webClient, operationsFailureHandler)
    {
        this.offersSynchronizationHandler = offersSynchronizationHandler;
    }

    /// <summary>
    /// Protected, unlike in the other components, so a subclass can reuse it. The cast throws
    /// InvalidCastException if the base handler does not implement
    /// ITroopersOperationsFailureHandler.
    /// </summary>
    protected ITroopersOperationsFailureHandler PocketTroopsOperationsFailureHandler
    {
        get
        {
            return (ITroopersOperationsFailureHandler)this.OperationsFailureHandler;
        }
    }

    /// <summary>
    /// Read from GameContext on each access, so a subclass sees the same live game.
    /// </summary>
    protected Game Game
    {
        get
        {
            return GameContext.Game;
        }
    }

    #region IMissionComponent implementation

    /// <summary>
    /// Sends the caller's dictionary unchanged as the POST body to the PvE squad setup path.
    /// </summary>
    public IAsyncOperation<EventArgs> SetFightingSquad(Dictionary<int, int> soldierIds)
    {
        Logger.Log("Create SETUP PVE SQUAD operation.", "NETWORKING");

        // Run time:
        var url = Game.ServerUrl + "/api/pve/squad/setup";
        // Create synchronization operation object.
        var setFightingSquadOperation = new NoResponseDataOnSuccessOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url,
            RequestType.Post);
        setFightingSquadOperation.SetRequestContent(soldierIds);

        return setFightingSquadOperation;
    }

    /// <summary>
    /// Uses the same body and operation type as SetFightingSquad, but posts to the /api/mission
    /// squad update path.
    /// </summary>
    public IAsyncOperation<EventArgs> UpdateFightingSquad(Dictionary<int, int> soldierIds)
    {
        Logger.Log("Create UPDATE PVE SQUAD operation.", "NETWORKING");

        // Run time:
        var url = Game.ServerUrl + "/api/mission/squad/update";
        // Create synchronization operation object.
        var setFightingSquadOperation = new NoResponseDataOnSuccessOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url,
            RequestType.Post);
        setFightingSquadOperation.SetRequestContent(soldierIds);

        return setFightingSquadOperation;
    }

    public StartMissionOperation StartMission(string campaignId, string missionId, Difficulty difficulty)
    {
        Logger.Log(string.Format("Create START MISSION operation. Params: campaignId: {0}, missionId: {1}, difficulty: {2}", campaignId, missionId, difficulty), "NETWORKING");

        var requestFormat = Game.ServerUrl + "/api/pve/mission/start/{0}/{1}/{2}";
        // The placeholder order in the path is campaign, difficulty, mission, which is not the
        // parameter order: campaignId "c1", missionId "m2" and a difficulty whose integer value is
        // 1 give .../start/c1/1/m2.
        var url = string.Format(requestFormat, campaignId, (int)difficulty, missionId);

        var operation = new StartMissionOperation(this.WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url);
        return operation;
    }

    public IAsyncOperation<PlayerRewardReceivedEventArgs> CompleteMissionInstantly(string campaignId, string missionId, Difficulty difficulty)
    {
        Logger.Log(string.Format("Create COMPLETE MISSION INSTANTLY operation. Params: campaignId: {0}, missionId: {1}, difficulty: {2}", campaignId, missionId, difficulty), "NETWORKING");

        var requestFormat = Game.ServerUrl + "/api/pve/mission/instantcomplete/{0}/{1}/{2}";
        // Follows the same campaign/difficulty/mission order as StartMission, under the
        // instantcomplete segment.
        var url = string.Format(requestFormat, campaignId, (int)difficulty, missionId);
        
        var operation = new CompleteMissionInstantlyOperation(this.WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url);
        return operation;
    }

    /// <summary>
    /// The path sequence goes to the operation constructor rather than into the URL, and it is not
    /// enumerated here.
    /// </summary>
    public MoveInMissionOperation MoveInMission(IEnumerable<int> path)
    {
        Logger.Log("Create MOVE IN MISSION operation.", "NETWORKING");

        var url = Game.ServerUrl + "/api/mission/move";
        var operation = new MoveInMissionOperation(path, this.WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url);
        return operation;
    }

    public ExploreCurrentMissionPointOperation ExploreCurrentMissionPoint()
    {
        Logger.Log("Create EXPLORE CURRENT MISSION POINT operation.", "NETWORKING");

        // A fixed path with no parameters and no body.
        var url = Game.ServerUrl + "/api/mission/currentpoint/explore";
        var operation = new ExploreCurrentMissionPointOperation(this.WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url);
        return operation;
    }

    /// <summary>
    /// A plain POST with no body and no URL parameters, to the PvE leave path.
    /// </summary>
    public IAsyncOperation<EventArgs> LeaveMission()
    {
        Logger.Log("Create LEAVE MISSION operation.", "NETWORKING");
        var url = Game.ServerUrl + "/api/pve/mission/leave";
        var operation = new NoResponseDataOnSuccessOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url,
            RequestType.Post);
        return operation;
    }

    public IAsyncOperation<EventArgs> HealSoldier(int soldierId)
    {
        Logger.Log(string.Format("Create HEAL SOLDIER operation. Params: soldierId: {0}", soldierId), "NETWORKING");

        var requestFormat = Game.ServerUrl + "/api/mission/heal/{0}";
        // soldierId is formatted as a decimal integer in the path, so 7 gives .../mission/heal/7.
        var url = string.Format(requestFormat, soldierId);

        var operation = new NoResponseDataOnSuccessOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url,
            RequestType.Post);
        
        return operation;
    }

    /// <summary>
    /// Differs from HealSoldier only in the revive path segment.
    /// </summary>
    public IAsyncOperation<EventArgs> ReviveSoldier(int soldierId)
    {
        Logger.Log(string.Format("Create REVIVE SOLDIER operation. Params: soldierId: {0}", soldierId), "NETWORKING");

        var requestFormat = Game.ServerUrl + "/api/mission/revive/{0}";
        var url = string.Format(requestFormat, soldierId);

        var operation = new NoResponseDataOnSuccessOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url,
            RequestType.Post);

        return operation;
    }

    /// <summary>
    /// A POST with no body to the players refill path, even though it belongs to the mission
    /// component.
    /// </summary>
    public IAsyncOperation<EventArgs> RefillEnergy()
    {
        Logger.Log("Create REFILL PLAYER ENERGY operation.", "NETWORKING");

        // Run time:
        var url = Game.ServerUrl + "/api/players/energy/refill";

        // Create synchronization operation object.
        var operation = new NoResponseDataOnSuccessOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url,
            RequestType.Post);

        return operation;
    }

    /// <summary>
    /// The same bodiless POST as RefillEnergy, aimed at the increase path.
    /// </summary>
    public IAsyncOperation<EventArgs> IncreaseEnergy()
    {
        Logger.Log("Create INCREASE PLAYER ENERGY operation.", "NETWORKING");

        // Run time:
        var url = Game.ServerUrl + "/api/players/energy/increase";

        // Create synchronization operation object.
        var operation = new NoResponseDataOnSuccessOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url,
            RequestType.Post);

        return operation;
    }

    public IAsyncOperation<EventArgs> SetupBattleWave(SetupBattleWaveData battleWaveData)
    {
        Logger.Log("Create SETUP BATTLE WAVE operation.", "NETWORKING");

        var url = Game.ServerUrl + "/api/mission/battle/setupwave";
        var request = new NoResponseDataOnSuccessOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url,
            RequestType.Post);
        
        // BattleEntitiesDtoMapper converts the wave data to a DTO before it becomes the body, so
        // the mapped shape is sent rather than SetupBattleWaveData itself.
        request.SetRequestContent(BattleEntitiesDtoMapper.ToDto(battleWaveData));

        return request;
    }

    public IAsyncOperation<EventArgs> RejectCurrentMissionPointExploration()
    {
        Logger.Log("Create  reject current mission point exploration operation.", "NETWORKING");

        // Posts with no body to the battle leave path.
        var url = Game.ServerUrl + "/api/mission/battle/leave";
        var operation = new NoResponseDataOnSuccessOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url,
            RequestType.Post);

        return operation;
    }

    /// <summary>
    /// Returns PvE progress event args through SynchronizeEventCampaignOperation; the URL takes no
    /// parameters.
    /// </summary>
    public IAsyncOperation<PvEProgressEventArgs> SynchronizeEventCampaigns()
    {
        Logger.Log("Create SYNCHRONIZE EVENT CAMPAIGNS operation", "NETWORKING");

        var url = Game.ServerUrl + "/api/pve/specialcampaigns/synchronize";

        // Create synchronization operation object.
        return new SynchronizeEventCampaignOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url);
    }

    #endregion
}
