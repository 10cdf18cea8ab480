/*
 * Creates the player account request operations: validating and changing the name, resetting
 * progress, synchronizing energy and equipment sale progress, and fetching a profile. Each method
 * logs and builds a URL from the current game's server address. It then returns a new operation
 * that shares this component's web client, failure handler and offers handler, without sending it.
 * Names reach their operations as constructor arguments, while the profile request places the
 * player id in the path.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;
using System;

public sealed class PlayerComponent : RestComponent, IPlayerComponent
{
    /// <summary>
    /// Given to each of the six operations created here.
    /// </summary>
    private readonly IOffersSynchronizationHandler offersSynchronizationHandler;

    public PlayerComponent(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler) : base(webClient, operationsFailureHandler)
    {
        this.offersSynchronizationHandler = offersSynchronizationHandler;
    }

    /// <summary>
    /// Casts the base class's handler to the narrower type that the constructor requires.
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
            // Re-read from GameContext on every access.
            return GameContext.Game;
        }
    }

	#region IPlayerComponent implementation
    /// <summary>
    /// The name goes to ValidateNameOperation's constructor, not into the URL, and is written to
    /// the log in full.
    /// </summary>
    public IAsyncOperation<string> ValidateName(string name)
    {
        Logger.Log(string.Format("Create VALIDATE NAME operation. Name to check: {0}", name), "NETWORKING");

        // Run time:
        var url = Game.ServerUrl + "/api/players/validatename";

        // Create synchronization operation object.
        var synchronizationOperation = new ValidateNameOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url,
            name);

        return synchronizationOperation;
    }

    /// <summary>
    /// Has the same shape as ValidateName, with the same string result type, but is aimed at the
    /// rename path.
    /// </summary>
    public IAsyncOperation<string> ChangeName(string name)
    {
        Logger.Log(string.Format("Create CHANGE NAME operation. New name: {0}", name), "NETWORKING");

        // Run time:
        var url = Game.ServerUrl + "/api/players/rename";

        // Create synchronization operation object.
        var synchronizationOperation = new ChangeNameOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url,
            name);

        return synchronizationOperation;
    }

    /// <summary>
    /// A POST with no body to the reset path; the result type is plain EventArgs.
    /// </summary>
    public IAsyncOperation<EventArgs> ResetGameProgress()
    {
        Logger.Log("Create RESET GAME PROGRESS operation.", "NETWORKING");

        // Run time:
        var url = Game.ServerUrl + "/api/players/reset";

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
    /// A fixed URL with no parameters; the energy data comes back as
    /// PlayerEnergySynchronizedEventArgs.
    /// </summary>
    public IAsyncOperation<PlayerEnergySynchronizedEventArgs> SynchronizeEnergy()
    {
        Logger.Log("Create SYNCHRONIZE PLAYER ENERGY operation", "NETWORKING");

        // Run time:
        var url = Game.ServerUrl + "/api/players/energy/synchronize";

        // Create synchronization operation object.
        var synchronizationOperation = new SynchronizePlayerEnergyOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url);

        return synchronizationOperation;
    }

    /// <summary>
    /// The path lives under /api/shop rather than /api/players, although the method belongs to the
    /// player component.
    /// </summary>
    public IAsyncOperation<EquipmentSaleProgressSynchronizedEventArgs> SynchronizeEquipmenSaleProgress()
    {
        Logger.Log("Create SYNCHRONIZE EQUIPMENT SALE PROGRESS operation", "NETWORKING");

        // Run time:
        var url = Game.ServerUrl + "/api/shop/synchronize/equipment";

        // Create synchronization operation object.
        var synchronizationOperation = new SynchronizeEquipmentSaleProgressOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url);

        return synchronizationOperation;
    }

    public IAsyncOperation<PlayerProfileReceivedEventArgs> GetPlayerProfile(string playerId)
    {
        Logger.Log(string.Format("Create GET PLAYER PROFILE operation"), "NETWORKING");

        var urlFormat = Game.ServerUrl + "/api/players/profile/{0}";
        // playerId is inserted as given: "abc" gives .../players/profile/abc, and null gives
        // .../players/profile/ with an empty segment.
        var url = string.Format(urlFormat, playerId);

        return new GetPlayerProfileOperation(this.WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url);
    }
	#endregion
}
