/*
 * General authorized operation for endpoints whose success carries nothing the caller needs:
 * success always yields EventArgs.Empty, and the HTTP method is chosen per call through the
 * constructor.
 */
using System;
using Dranera.Troopers.Communication;
using Dranera.Unity.Common.Networking.Rest;

public sealed class NoResponseDataOnSuccessOperation : AuthorizedOperation<EventArgs>
{
    public NoResponseDataOnSuccessOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url, RequestType reqestType)
        : base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
    {
        RestRequestType = reqestType;
    }

    protected override EventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        return EventArgs.Empty;
    }
}
