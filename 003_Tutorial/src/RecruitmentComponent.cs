/*
 * Creates the soldier recruitment request operations, either for a single draft card or through
 * the recruitall endpoint; both resolve to RecruitSoldiersSucceededEventArgs. Each method logs,
 * builds a URL from the current game's server address, and returns a new operation that shares
 * this component's web client, failure handler and offers handler.
 */
using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

public sealed class RecruitmentComponent : RestComponent, IRecruitmentComponent
{
    private readonly IOffersSynchronizationHandler offersSynchronizationHandler;

    public RecruitmentComponent(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler) :
        base(webClient, operationsFailureHandler)
    {
        this.offersSynchronizationHandler = offersSynchronizationHandler;
    }

    /// <summary>
    /// Casts the base class's handler to ITroopersOperationsFailureHandler for the operation
    /// constructors.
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

    #region IRecruitmentComponent implementation
    public IAsyncOperation<RecruitSoldiersSucceededEventArgs> RecruitSoldier(DraftCardName draftCard)
    {
        Logger.Log(string.Format("Create RECRUIT SOLDIER operation with card {0}.",draftCard), "NETWORKING");

        // Run time:
        var urlFormat = Game.ServerUrl + "/api/army/recruit/{0}";
        // The card enum goes into the path as its integer value, so a card whose value is 3 gives
        // .../army/recruit/3; the name appears only in the log.
        var url = string.Format(urlFormat, (int)draftCard);

        // Create synchronization operation object.
        return new RecruitSoldierOperation(this.WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url);
    }

    /// <summary>
    /// No placeholder is used; the endpoint takes no card.
    /// </summary>
    public IAsyncOperation<RecruitSoldiersSucceededEventArgs> RecruitAll()
    {
        Logger.Log("Create RECRUIT ALL SOLDIER operation.", "NETWORKING");

        // Run time:
        var url = Game.ServerUrl + "/api/army/recruitall";

        // Create synchronization operation object.
        return new RecruitAllSoldiersOperation(WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url);
    }
    #endregion
}
