/*
 * Creates the inventory request operations for opening chests and salvaging equipment, so that one
 * class serves both the chest and the equipment workshop interfaces. Each method logs, builds a
 * URL from the current game's server address, and returns a new operation wired to the shared web
 * client, failure handler and offers handler. Only the salvage request carries a body.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;
using System;
using UnityEngine;

public sealed class InventoryComponent : RestComponent, IChestComponent, IEquipmentWorkshopComponent
{
    /// <summary>
    /// Passed unchanged to each of the three operations created here.
    /// </summary>
    private readonly IOffersSynchronizationHandler offersSynchronizationHandler;

    public InventoryComponent(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler) : base(webClient, operationsFailureHandler)
    {
        this.offersSynchronizationHandler = offersSynchronizationHandler;
    }

    /// <summary>
    /// Casts the base class's handler back to the narrower type that the constructor takes.
    /// </summary>
    private ITroopersOperationsFailureHandler PocketTroopsOperationsFailureHandler
    {
        get
        {
            return (ITroopersOperationsFailureHandler)this.OperationsFailureHandler;
        }
    }

    private Game Game
    {
        get
        {
            // Fetched from GameContext on each access rather than cached.
            return GameContext.Game;
        }
    }

    #region IChestComponent implementation
    public IAsyncOperation<OpenChestOperationEventArgs> OpenChest(ChestName chestName, ChestTier chestTier)
    {
        Logger.Log(string.Format("Create OPEN CHEST operation. Opens chest type = {0}, tier = {1}.", chestName, chestTier), "NETWORKING");

        // Run time:
        var urlFormat = Game.ServerUrl + "/api/players/chest/open/{0}/{1}";
        // The enum values go into the path as integers: a chestName with value 2 and a chestTier
        // with value 1 give .../chest/open/2/1. The names appear only in the log line.
        var url = string.Format(urlFormat, (int)chestName, (int)chestTier);

        // Create synchronization operation object.
        var synchronizationOperation = new OpenChestOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url);

        return synchronizationOperation;
    }

    /// <summary>
    /// The URL has no placeholders, and the result type matches OpenChest.
    /// </summary>
    public IAsyncOperation<OpenChestOperationEventArgs> OpenAllChests()
    {
        Logger.Log("Create OPEN ALL CHESTS operation.", "NETWORKING");

        // Run time:
        var url = Game.ServerUrl + "/api/players/chest/openall";

        // Create synchronization operation object.
        var synchronizationOperation = new OpenAllChestsOperation(
            WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url);

        return synchronizationOperation;
    }
    #endregion
    #region IEquipmentWorkshopComponent implementation
    public IAsyncOperation<EventArgs> SalvageEquipmentItem(EquipmentItemIdentity itemIdentity)
    {
        Logger.Log(string.Format("Create SALVAGE EQUIPMENT ITEM operation with equipment identity {0}.",itemIdentity), "NETWORKING");

        // Run time:
        var url = Game.ServerUrl + "/api/players/equipment/salvage";

        // Create synchronization operation object.
        var operation = new NoResponseDataOnSuccessOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url,
            RequestType.Post);

        // The type argument makes the body's declared type IInventoryItemIdentity rather than
        // EquipmentItemIdentity. The item identity appears in the log, not in the URL.
        operation.SetRequestContent<IInventoryItemIdentity>(itemIdentity);

        return operation;
    }
    #endregion
}
