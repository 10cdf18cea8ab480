/*
 * Adds authorization to the shared REST operation. The constructor attaches the current auth token
 * as a header. A 401 response goes to the failure handler's unauthorized path. A successful reply
 * flagged with new offers starts an offer synchronization before the base class turns it into
 * success arguments.
 */
using Dranera.Troopers.Communication;
using Dranera.Unity.Common.Networking.Rest;

public abstract class AuthorizedOperation<TSucceededArgs> : BaseTroopersOperation<TSucceededArgs>
{
    private readonly IOffersSynchronizationHandler offersSynchronizationHandler;

    protected AuthorizedOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        AssertUtils.NotNull(offersSynchronizationHandler, "offersSynchronizationHandler");

        this.offersSynchronizationHandler = offersSynchronizationHandler;

        // The token is read once, at construction, so an operation built while no token is set
        // carries no auth header even if a token appears before it is sent.
        if (AuthorizationContext.AuthToken != null)
        {
            AddHeader(RequestHeaders.Authentication, AuthorizationContext.AuthToken);
        }
    }

    protected override void ProcessResponseError(ResponseErrorHandleResult errorHandleResult)
    {
        // 401 is checked before the base handling, so it never reaches the API error parsing that
        // the base class does for 500 and 409.
        if ((int)errorHandleResult.Response.StatusCode == 401)
        {
            HandleUnauthorizedError();
        }
        else
        {
            base.ProcessResponseError(errorHandleResult);
        }
    }

    protected override TSucceededArgs ProcessResponseOk(object response)
    {
        var responseOk = (ResponseOk)response;
        // Synchronization is started before the base processing, which then updates the server
        // time offset and builds the success arguments.
        if (responseOk.HasNewOffers)
        {
            offersSynchronizationHandler.Synchronize();
        }
        return base.ProcessResponseOk(response);
    }

    private void HandleUnauthorizedError()
    {
        var handler = (ITroopersOperationsFailureHandler)OperationsFailureHandler;
        handler.HandleUnauthorizedError();
    }
}
