/*
 * Factory for soldier and soldier-equipment REST operations, serving both ISoldierComponent and
 * ISoldierEquipmentComponent from one instance. Each method logs, formats a URL under <server
 * URL>/api/soldiers/{id}/ and returns an unsent NoResponseDataOnSuccessOperation. That operation
 * shares this component's web client, failure handler and offer synchronization handler, so
 * success yields no data but can still trigger offer synchronization. Training and setting
 * equipment also attach a request body. Changing fighter status is the only PUT; the rest are
 * POST.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking;
using Dranera.Unity.Common.Networking.Rest;
using System;
using System.Collections.Generic;

public sealed class SoldierComponent : RestComponent, ISoldierComponent, ISoldierEquipmentComponent
{
    private readonly IOffersSynchronizationHandler offersSynchronizationHandler;

    public SoldierComponent(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler)
        : base(webClient, operationsFailureHandler)
    {
        this.offersSynchronizationHandler = offersSynchronizationHandler;
    }

    /// <summary>
    /// Casts the handler held by RestComponent back to the type the constructor received.
    /// </summary>
    private ITroopersOperationsFailureHandler PocketTroopsOperationsFailureHandler
    {
        get { return (ITroopersOperationsFailureHandler)OperationsFailureHandler; }
    }

    /// <summary>
    /// Read on every call, so each URL uses the server URL of the current game.
    /// </summary>
    private Game Game
    {
        get { return GameContext.Game; }
    }

    public IAsyncOperation<EventArgs> UpdagradeSoldierRank(int soldierId)
    {
        Logger.Log(string.Format("Upgrade soldier rank operation. Soldier ID: {0}", soldierId), "NETWORKING");

        string urlMask = Game.ServerUrl + "/api/soldiers/{0}/uprank";
        // Example: soldier 12 gives <server URL>/api/soldiers/12/uprank.
        var url = string.Format(urlMask, soldierId);
        return new NoResponseDataOnSuccessOperation(WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url, RequestType.Post);
    }

    public IAsyncOperation<EventArgs> TrainSoldier(int soldierId, IEnumerable<InventoryItemIdentityStack> badgeStacks)
    {
        Logger.Log(string.Format("Train operation. Soldier ID: {0}", soldierId), "NETWORKING");

        string urlMask = Game.ServerUrl + "/api/soldiers/{0}/train";
        var url = string.Format(urlMask, soldierId);
        var operation = new NoResponseDataOnSuccessOperation(WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url, RequestType.Post);
        // The badge stacks become the request body after construction; the URL carries only the
        // soldier id.
        operation.SetRequestContent(badgeStacks);
        return operation;
    }

    public IAsyncOperation<EventArgs> ResetSoldierCooldown(int soldierId)
    {
        Logger.Log("Create RESET PVP COOLDOWN operation.", "NETWORKING");

        string urlMask = Game.ServerUrl + "/api/soldiers/{0}/pvpcooldown/reset";
        var url = string.Format(urlMask, soldierId);
        return new NoResponseDataOnSuccessOperation(WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url, RequestType.Post);
    }

    public IAsyncOperation<EventArgs> RemoveEquipment(int soldierId, EquipmentItemClass equipmentItemClass)
    {
        Logger.Log(string.Format("REMOVE SOLDIER EQUIPMENT. Soldier ID: {0}, equipment class: {1}", soldierId, equipmentItemClass), "NETWORKING");

        string urlMask = Game.ServerUrl + "/api/soldiers/{0}/equipment/{1}/remove";
        // The equipment class is cast to int, so the path holds its numeric value; if that value
        // were 3, soldier 12 would give /soldiers/12/equipment/3/remove.
        var url = string.Format(urlMask, soldierId, (int)equipmentItemClass);
        return new NoResponseDataOnSuccessOperation(WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url, RequestType.Post);
    }

    public IAsyncOperation<EventArgs> SetEquipment(int soldierId, EquipmentItemIdentity itemIdentity)
    {
        Logger.Log(string.Format("SET SOLDIER EQUIPMENT. Soldier ID: {0}, item identity: {1}", soldierId, itemIdentity), "NETWORKING");

        string urlMask = Game.ServerUrl + "/api/soldiers/{0}/equipment/set";
        var url = string.Format(urlMask, soldierId);
        var operation = new NoResponseDataOnSuccessOperation(WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url, RequestType.Post);
        // The body is set with IInventoryItemIdentity as the type argument rather than the
        // concrete EquipmentItemIdentity.
        operation.SetRequestContent<IInventoryItemIdentity>(itemIdentity);
        return operation;
    }

    public IAsyncOperation<EventArgs> UpgradeEquipment(int soldierId, EquipmentItemClass equipmentItemClass)
    {
        Logger.Log(string.Format("UPGRADE SOLDIER EQUIPMENT. Soldier ID: {0}, equipment class: {1}", soldierId, equipmentItemClass), "NETWORKING");

        string urlMask = Game.ServerUrl + "/api/soldiers/{0}/equipment/{1}/upgrade";
        var url = string.Format(urlMask, soldierId, (int) equipmentItemClass);
        // Same path layout as RemoveEquipment, with upgrade as the last segment.
        return new NoResponseDataOnSuccessOperation(WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url, RequestType.Post);
    }

    public IAsyncOperation<EventArgs> ChangeSoldierFighterStatus(int soldierId, bool isFighter)
    {
        Logger.Log(string.Format("Create CHANGE SOLDIER FIGTHER STATUS operation to {0}. Soldier ID: {1}", isFighter, soldierId), "NETWORKING");

        string urlMask = Game.ServerUrl + "/api/soldiers/{0}/fighterstatus/{1}";
        // A bool formats as True or False, so soldier 7 with isFighter true gives
        // /soldiers/7/fighterstatus/True.
        var url = string.Format(urlMask, soldierId, isFighter);
        // Put, unlike every other soldier operation here, which posts.
        return new NoResponseDataOnSuccessOperation(WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url, RequestType.Put);
    }

    public IAsyncOperation<EventArgs> CompleteSoldierHealing(int soldierId)
    {
        Logger.Log(string.Format("Create Complete Soldier Healing operation. Soldier ID: {0}", soldierId), "NETWORKING");

        string urlMask = Game.ServerUrl + "/api/soldiers/{0}/healing/complete";
        var url = string.Format(urlMask, soldierId);
        return new NoResponseDataOnSuccessOperation(WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url, RequestType.Post);
    }

    public IAsyncOperation<EventArgs> SynchronizeSoldierHealing(int soldierId)
    {
        Logger.Log(string.Format("Create Synchronize Soldier Healing operation. Soldier ID: {0}", soldierId), "NETWORKING");

        string urlMask = Game.ServerUrl + "/api/soldiers/{0}/healing/synchronize";
        var url = string.Format(urlMask, soldierId);
        // Same shape as CompleteSoldierHealing but on the synchronize path; success still carries
        // no data.
        return new NoResponseDataOnSuccessOperation(WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url, RequestType.Post);
    }
}
