using System;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

/// <summary>
/// Represents an operation to synchronize equipment sale progress.
/// </summary>
public class SynchronizeEquipmentSaleProgressOperation : AuthorizedOperation<EquipmentSaleProgressSynchronizedEventArgs>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SynchronizeEquipmentSaleProgressOperation"/> class.
    /// </summary>
    /// <param name="webClient">The web client used to perform the rest requests.</param>
    /// <param name="operationsFailureHandler">The operations failure handler.</param>
    /// <param name="offersSynchronizationHandler">The offers synchronization handler.</param>
    /// <param name="url">The URL to perform the rest request at.</param>
    public SynchronizeEquipmentSaleProgressOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url)
        : base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
    {
        // No body is set, so the server's stored progress is what comes back.
        RestRequestType = RequestType.Post;
    }

    /// <summary>
    /// Returns the type of the response OK sent by the server as a result of this operation execution.
    /// </summary>
    /// <returns>The type of the response OK.</returns>
    protected override Type GetResponseOkObjectType()
    {
        // Must match the cast in GetSucceededArgs.
        return typeof(ResponseOk<EquipmentSaleProgressDTO>);
    }

    /// <summary>
    /// Gets the operation arguments representing the successful execution of this operation
    /// by the server.
    /// </summary>
    /// <param name="responseOk">The response object.</param>
    /// <returns>The succeeded operation arguments.</returns>
    protected override EquipmentSaleProgressSynchronizedEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var synchronizeEquipmentSaleProgressResponseOk = (ResponseOk<EquipmentSaleProgressDTO>)responseOk;
        EquipmentSaleProgressDTO response = synchronizeEquipmentSaleProgressResponseOk.Content;

        Logger.Log("Process SYNCHRONIZE EQUIPMENT SALE PROGRESS operation response.", "NETWORKING");

        // The server's progress replaces the local one through the DTO mapper.
        return new EquipmentSaleProgressSynchronizedEventArgs(response.ToEntity());
    }
}
