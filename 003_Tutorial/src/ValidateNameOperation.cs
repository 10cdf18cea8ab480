using System;
using Dranera.Troopers.Communication;
using Dranera.Unity.Common.Networking.Rest;

/// <summary>
/// Represents an operation to validate player name.
/// </summary>
public sealed class ValidateNameOperation : AuthorizedOperation<string>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ValidateNameOperation" /> class.
    /// </summary>
    /// <param name="webClient">The web client used to perform the rest requests.</param>
    /// <param name="operationsFailureHandler">The operations failure handler.</param>
    /// <param name="offersSynchronizationHandler">The offers synchronization handler.</param>
    /// <param name="url">The URL to perform the rest request at.</param>
    /// <param name="name">Name to be validated</param>
    public ValidateNameOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url, string name)
        : base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
    {
        // The raw name string is the whole body, with no wrapper object around it.
        SetRequestContent(name);
        RestRequestType = RequestType.Post;
    }

    /// <summary>
    /// Returns the type of the response OK sent by the server as a result of this operation execution.
    /// </summary>
    /// <returns>The type of the response OK.</returns>
    protected override Type GetResponseOkObjectType()
    {
        // Kept in step with the cast below; both must name ResponseOk of string.
        return typeof(ResponseOk<string>);
    }

    /// <summary>
    /// Gets the operation arguments representing the successful execution of this operation
    /// by the server.
    /// </summary>
    /// <param name="responseOk">The response object.</param>
    /// <returns>The succeeded operation arguments.</returns>
    protected override string GetSucceededArgs(ResponseOk responseOk)
    {
        var initiateExplorationResponseOk = (ResponseOk<string>)responseOk;
        string response = initiateExplorationResponseOk.Content;

        // The server may return a name that differs from the one sent, so callers should use this
        // result rather than their own input.
        Logger.Log($"Process VALIDATE NAME operation response. Result name: {response}.", "NETWORKING");

        // The returned string is the name the server settled on.
        return response;
    }
}
