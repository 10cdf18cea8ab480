using System;
using System.Collections.Generic;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

/// <summary>
/// Represents an operation to confirm purchase after its processing on the client side is done.
/// </summary>
public sealed class ConfirmTransactionOperation : AuthorizedOperation<PurchaseConfirmedEventArgs>
{
    /// <summary>
    /// Occurs when invalid payment receive error happened.
    /// </summary>
    public event Action InvalidPaymentReceiptError;

    /// <summary>
    /// Occurs when payment transaction already exists error happened.
    /// </summary>
    public event Action PaymentTransactionExistsError;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfirmTransactionOperation" /> class.
    /// </summary>
    /// <param name="webClient">The web client used to perform the rest requests.</param>
    /// <param name="operationsFailureHandler">The operations failure handler.</param>
    /// <param name="offersSynchronizationHandler">The offers synchronization handler.</param>
    /// <param name="purchaseProperties">The purchase properties.</param>
    /// <param name="url">The URL to perform the rest request at.</param>
    public ConfirmTransactionOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, IDictionary<string, string> purchaseProperties, string url) 
        : base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
    {
        // The dictionary overload below wraps the properties in a DTO before calling the base
        // SetRequestContent.
        RestRequestType = RequestType.Post;
        SetRequestContent(purchaseProperties);
    }

    #region Overridden internal members

    /// <summary>
    /// Returns the type of the response OK sent by the server as a result of this operation execution.
    /// </summary>
    /// <returns>The type of the response OK.</returns>
    protected override Type GetResponseOkObjectType()
    {
        // Must stay in step with the cast in GetSucceededArgs.
        return typeof(ResponseOk<InAppPurchaseResponseDTO>);
    }

    /// <summary>
    /// Gets the operation arguments representing the successful execution of this operation
    /// by the server.
    /// </summary>
    /// <param name="responseOk">The response object.</param>
    /// <returns>The succeeded operation arguments.</returns>
    protected override PurchaseConfirmedEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var sucessResponseOk = (ResponseOk<InAppPurchaseResponseDTO>)responseOk;
        InAppPurchaseResponseDTO response = sucessResponseOk.Content;

        Logger.Log($"Process CONFIRM TRANSACTION operation response. ", "NETWORKING");

        // Only purchase count, total in USD and gold are passed on; other DTO fields are dropped
        // here.
        PurchaseConfirmedEventArgs receivedInAppPurchaseEventArgs
            = new PurchaseConfirmedEventArgs(response.IAPCount, response.IAPTotalUSD, response.Gold);

        return receivedInAppPurchaseEventArgs;
    }

    /// <summary>
    /// Processes the API error response from the server.
    /// </summary>
    /// <param name="responseError">The response error.</param>
    protected override void ProcessApiError(ResponseError responseError)
    {
        // Only these two codes become this operation's own events; every other code goes to the
        // shared base handling.
        switch(responseError.Code)
        {
            case ApiErrorCode.InvalidPaymentReceipt:
                // A rejected receipt raises only this event, not the base failure path, so a
                // listener must be attached for the player to see it.
                OnInvalidPaymentReceiptError();
                break;
            case ApiErrorCode.PaymentTransactionExists:
                // Raised when the transaction was already recorded; it is routed apart from other
                // failures and never reaches the base handler.
                OnPaymentTransactionExistsError();
                break;
            default:
                base.ProcessApiError(responseError);
                break;
        }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Sets the serialized purchase properties.
    /// </summary>
    /// <param name="purchaseProperties">The purchase properties.</param>
    private void SetRequestContent(IDictionary<string, string> purchaseProperties)
    {
        // Each pair is copied one by one into the DTO's own collection; an empty dictionary sends
        // a DTO with no properties.
        var dto = new InAppPurchaseRequestDTO();

        foreach(var purchaseProperty in purchaseProperties)
        {
            dto.PurchaseProperties.Add(purchaseProperty);
        }

        SetRequestContent(dto);
    }

    /// <summary>
    /// Called when invalid payment receive error happened.
    /// </summary>
    private void OnInvalidPaymentReceiptError()
    {
        // Copying the delegate first means an unsubscribe between the check and the call cannot
        // leave it null.
        Action handler = InvalidPaymentReceiptError;
        if(handler != null)
        {
            handler();
        }
    }

    /// <summary>
    /// Called when payment transaction already exists error happened.
    /// </summary>
    private void OnPaymentTransactionExistsError()
    {
        // Same local-copy pattern as above, so a listener removed mid-call does not cause a null
        // invocation.
        Action handler = PaymentTransactionExistsError;
        if(handler != null)
        {
            handler();
        }
    }

    #endregion
}
