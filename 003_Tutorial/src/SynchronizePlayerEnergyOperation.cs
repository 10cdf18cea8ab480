using System;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

/// <summary>
/// Represents an operation to synchronize player energies.
/// </summary>
public sealed class SynchronizePlayerEnergyOperation : AuthorizedOperation<PlayerEnergySynchronizedEventArgs>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SynchronizePlayerEnergyOperation"/> class.
    /// </summary>
    /// <param name="webClient">The web client used to perform the rest requests.</param>
    /// <param name="operationsFailureHandler">The operations failure handler.</param>
    /// <param name="offersSynchronizationHandler">The offers synchronization handler.</param>
    /// <param name="url">The URL to perform the rest request at.</param>
    public SynchronizePlayerEnergyOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url)
        : base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
    {
        // The body is never set, so the request goes out with no content and the server alone
        // decides the energy values it sends back.
        RestRequestType = RequestType.Post;
    }

    /// <summary>
    /// Returns the type of the response OK sent by the server as a result of this operation execution.
    /// </summary>
    /// <returns>The type of the response OK.</returns>
    protected override Type GetResponseOkObjectType()
    {
        // Must match the cast in GetSucceededArgs; a different type here makes that cast throw.
        return typeof(ResponseOk<EnergyDTO>);
    }

    /// <summary>
    /// Gets the operation arguments representing the successful execution of this operation
    /// by the server.
    /// </summary>
    /// <param name="responseOk">The response object.</param>
    /// <returns>The succeeded operation arguments.</returns>
    protected override PlayerEnergySynchronizedEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        // This cast only holds while GetResponseOkObjectType names ResponseOk of EnergyDTO.
        var initiateExplorationResponseOk = (ResponseOk<EnergyDTO>)responseOk;
        EnergyDTO response = initiateExplorationResponseOk.Content;

        Logger.Log("Process SYNCHRONIZE PLAYER ENERGY operation response.", "NETWORKING");

        // The server's answer replaces the local energy state; nothing from the client is merged
        // in.
        return new PlayerEnergySynchronizedEventArgs(response.ToEntity());
    }
}
