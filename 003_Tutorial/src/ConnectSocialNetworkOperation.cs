using System;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

/// <summary>
/// Represents an operation to connect social network.
/// </summary>
public sealed class ConnectSocialNetworkOperation : AuthorizedOperation<ConnectSocialNetworkEventArgs>
{
    #region Events

    /// <summary>
    /// Occurs when connection operation has failed.
    /// </summary>
    public event Action<SocialConnectResponseErrorEventArgs> Failed;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectSocialNetworkOperation"/> class.
    /// </summary>
    /// <param name="webClient">The web client used to perform the rest requests.</param>
    /// <param name="operationsFailureHandler">The operations failure handler.</param>
    /// <param name="offersSynchronizationHandler">The offers synchronization handler.</param>
    /// <param name="data">The access data.</param>
    /// <param name="url">The URL to perform the rest request at.</param>
    public ConnectSocialNetworkOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, SocialNetworkAccessData data, string url)
        : base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
    {
        // ToDto throws NotSupportedException for access data other than Google Play or Game
        // Center, so the operation cannot be built for them.
        SetRequestContent(data.ToDto());
        RestRequestType = RequestType.Post;
    }

    #region Overridden internal members

    /// <summary>
    /// Returns the type of the response OK sent by the server as a result of this operation execution.
    /// </summary>
    /// <returns>The type of the response OK.</returns>
    protected override Type GetResponseOkObjectType()
    {
        // Must match the cast in GetSucceededArgs.
        return typeof(ResponseOk<SocialConnectResponseDTO>);
    }

    /// <summary>
    /// Gets the operation arguments representing the successful execution of this operation
    /// by the server.
    /// </summary>
    /// <param name="responseOk">The response object.</param>
    /// <returns>The succeeded operation arguments.</returns>
    protected override ConnectSocialNetworkEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var connectSocialNetworkReponseOk = (ResponseOk<SocialConnectResponseDTO>)responseOk;
        SocialConnectResponseDTO response = connectSocialNetworkReponseOk.Content;
        
        // Assumes SocialConnection is present in a successful response; a null one throws here.
        var loginSuccessArgs = new ConnectSocialNetworkEventArgs(response.SocialConnection.InternalId, response.SocialConnection.LoginToken, response.SocialConnection.LoginTokenExpirationDate);

        return loginSuccessArgs;
    }

    /// <summary>
    /// Desialize the specified response error.
    /// </summary>
    /// <param name="responseString">The  response error .</param>
    /// <returns>Deserialized object.</returns>
    protected override object DeserializeResponseError(string responseString)
    {
        // Errors are read as SocialConnectResponseError so that ProcessApiError can cast to it and
        // read both army names.
        return Serializer.Deserialize<SocialConnectResponseError>(responseString);
    }

    /// <summary>
    /// Processes the response error from the server.
    /// </summary>
    /// <param name="errorHandleResult">The error handle result.</param>
    protected override void ProcessResponseError(ResponseErrorHandleResult errorHandleResult)
    {
        // A 401 here is reported through Failed as an external social error instead of the base
        // handling, so the connect screen gets the result rather than the generic expired-token
        // path.
        if((int)errorHandleResult.Response.StatusCode == 401)
        {
            var failedArgs = new SocialConnectResponseErrorEventArgs
            {
                ErrorMessage = "Token has expired while connecting to social network. This state needs to be handled as API error.",
                DeviceArmyName = string.Empty,
                SocialAccountArmyName = string.Empty,
                FailureReason = SocialConnectFailureReason.SocialExternalError
            };

            OnFailed(failedArgs);
        }
        else
        {
            // Every status other than 401 keeps the shared behaviour.
            base.ProcessResponseError(errorHandleResult);
        }
    }

    /// <summary>
    /// Processes the API error response from the server.
    /// </summary>
    /// <param name="responseError">The response error.</param>
    protected override void ProcessApiError(ResponseError responseError)
    {
        // This cast relies on DeserializeResponseError above having produced a
        // SocialConnectResponseError.
        var socialConnectResponseError = (SocialConnectResponseError)responseError;
        var baseArgs = new SocialConnectResponseErrorEventArgs
        {
            ErrorMessage = responseError.Message,
            DeviceArmyName = socialConnectResponseError.DeviceArmyName,
            SocialAccountArmyName = socialConnectResponseError.SocialAccountArmyName
        };

        // Only these three codes raise Failed; any other code goes to the base handler and Failed
        // is not raised.
        switch(responseError.Code)
        {
            case ApiErrorCode.ArmyAlreadyConnected:
                baseArgs.FailureReason = SocialConnectFailureReason.ArmyAlreadyConnected;
                OnFailed(baseArgs);
                break;
            case ApiErrorCode.InvalidSocialCredentials:
                baseArgs.FailureReason = SocialConnectFailureReason.InvalidSocialCredentials;
                OnFailed(baseArgs);
                break;
            case ApiErrorCode.SocialAccountConnectedToAnotherArmy:
                baseArgs.FailureReason = SocialConnectFailureReason.SocialAccountConnectedToAnotherArmy;
                OnFailed(baseArgs);
                break;
            default:
                base.ProcessApiError(responseError);
                break;
        }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Called when failed.
    /// </summary>
    /// <param name="e">The instance containing the event data.</param>
    private void OnFailed(SocialConnectResponseErrorEventArgs e)
    {
        // The delegate is copied first so that an unsubscribe between check and call cannot make
        // it null.
        Action<SocialConnectResponseErrorEventArgs> handler = Failed;
        if(handler != null)
        {
            handler(e);
        }
    }

    #endregion
}
