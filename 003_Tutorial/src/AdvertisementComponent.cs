/*
 * Builds the request for claiming the advertisement chest reward. The method logs, joins the
 * current game's server address with a fixed path, and wraps the URL in a POST operation that
 * carries no body and expects no response data. Nothing here sends the request; the caller
 * receives the operation object.
 */
using System;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

/// <summary>
/// Advertisement component.
/// </summary>
public class AdvertisementComponent : RestComponent, IAdvertisementComponent
{
    /// <summary>
    /// Handed to the operation created here, together with the web client and the failure handler.
    /// </summary>
    private readonly IOffersSynchronizationHandler offersSynchronizationHandler;

    public AdvertisementComponent(IRestClient webClient, IBaseOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler)
        : base(webClient, operationsFailureHandler)
    {
        this.offersSynchronizationHandler = offersSynchronizationHandler;
    }

    /// <summary>
    /// The constructor accepts any IBaseOperationsFailureHandler, so this cast throws
    /// InvalidCastException unless the handler held by the base class also implements
    /// ITroopersOperationsFailureHandler.
    /// </summary>
    private ITroopersOperationsFailureHandler TroopersOperationsFailureHandler
    {
        get
        {
            return (ITroopersOperationsFailureHandler)this.OperationsFailureHandler;
        }
    }

    /// <summary>
    /// Read from GameContext on every access, so the URL uses whatever server address the current
    /// game holds when the method is called.
    /// </summary>
    private Game Game
    {
        get
        {
            return GameContext.Game;
        }
    }

    #region IAdvertisementComponent implementation
    public IAsyncOperation<EventArgs> ApplyChestReward()
    {
        Logger.Log("Create APPLY CHEST REWARD operation.", "NETWORKING");

        // Run time:
        var url = Game.ServerUrl + "/api/ads/reward/chest";

        // Create synchronization operation object.
        var operation = new NoResponseDataOnSuccessOperation(
            this.WebClient,
            TroopersOperationsFailureHandler,
            offersSynchronizationHandler,
            url,
            RequestType.Post);

        return operation;
    }
    #endregion
}
