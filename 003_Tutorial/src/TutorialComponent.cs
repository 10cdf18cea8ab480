/*
 * Creates the request that marks a tutorial part complete. The part id is placed in the path under
 * the current game's server address and wrapped in a POST operation with no body and no response
 * data, which is returned without being sent.
 */
using System;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;
using Dranera.Troopers.Common;

public sealed class TutorialComponent : RestComponent, ITutorialComponent
{
    private readonly IOffersSynchronizationHandler offersSynchronizationHandler;

    public TutorialComponent(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler) : base(webClient, operationsFailureHandler)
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
            return GameContext.Game;
        }
    }

    #region ITutorialComponent implementation
    public IAsyncOperation<EventArgs> CompleteTutorialPart(string tutorialPartId)
    {
        Logger.Log(string.Format("Create COMPLETE TUTORIAL PART operation. Completed part id {0}", tutorialPartId), "NETWORKING");

        // Run time:
        var urlFormat = Game.ServerUrl + "/api/players/tutorial/update/{0}";
        // Example: tutorialPartId "intro" gives ServerUrl + "/api/players/tutorial/update/intro",
        // while null yields an empty final segment.
        var url = string.Format(urlFormat, tutorialPartId);

        // Create synchronization operation object.
        var operation = new NoResponseDataOnSuccessOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url,
            RequestType.Post);

        return operation;
    }
    #endregion
}
