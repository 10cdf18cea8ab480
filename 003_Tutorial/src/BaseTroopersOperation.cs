/*
 * Common base for the game's REST operations. It fixes the serializer and the version headers, and
 * has the base class deserialize successes as ResponseOk and errors as ResponseError. On success
 * it first corrects the local server clock offset from the response's server time and the
 * round-trip time, then asks the subclass for its success arguments through GetSucceededArgs. On a
 * 500 or 409 that carries parsed error data, it logs and dispatches by API error code to the
 * matching failure-handler method. Any other failure goes to the base class error handling.
 */
using System;
using Dranera.Troopers.Communication;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

public abstract class BaseTroopersOperation<TSucceededArgs> : BaseOperation<TSucceededArgs>
{
    protected BaseTroopersOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url, new TroopersSerializer())
    {
        // The client version is read from the app configuration on every construction, while the
        // API version header is fixed at 1.
        string version = ConfigurationManager<AppConfiguration>.Configuration.Version;
        AddHeader(RequestHeaders.ClientVersion, version);
        AddHeader(RequestHeaders.ApiVersion, "1");
        AddHeader("Content-Type", "application/json; charset=utf-8");
    }

    protected override Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk);
    }

    protected override object DeserializeResponseError(string responseString)
    {
        return Serializer.Deserialize<ResponseError>(responseString);
    }

    /// <summary>
    /// Virtual so subclasses can react to further codes; every code other than the two listed ends
    /// in the handler's unknown-API-error path.
    /// </summary>
    protected virtual void ProcessApiError(ResponseError responseError)
    {
        switch (responseError.Code)
        {
            case ApiErrorCode.InternalServerError:
                Logger.LogWarning("API Internal server error.", "NETWORKING");
                HandleInternalServerError();
                break;

            case ApiErrorCode.InvalidClientVersion:
                Logger.LogWarning("New client version is available. The client should be updated.", "NETWORKING");
                HandleNewClientVersionAvailable();
                break;

            default:
                HandleUnknownApiError();
                break;
        }
    }

    protected override void ProcessResponseError(ResponseErrorHandleResult errorHandleResult)
    {
        // Only 500 and 409 are tried as API errors. The base handling is skipped once an API error
        // was dispatched, and used for every other status or when no error data was parsed.
        bool isErrorHandled = false;
        switch (errorHandleResult.Response.StatusCode)
        {
            case HttpStatusCode.InternalServerError:
            case HttpStatusCode.Conflict:
                isErrorHandled = TryProcessApiError(errorHandleResult);
                break;
        }

        if (!isErrorHandled)
        {
            base.ProcessResponseError(errorHandleResult);
        }
    }

    protected override TSucceededArgs ProcessResponseOk(object response)
    {
        var responseOk = (ResponseOk)response;
        UpdateServerDeltaTime(responseOk.ServerTime);
        return GetSucceededArgs(responseOk);
    }

    protected abstract TSucceededArgs GetSucceededArgs(ResponseOk responseOk);

    private bool TryProcessApiError(ResponseErrorHandleResult errorHandleResult)
    {
        // Without error data there is nothing to dispatch, so returning false sends the caller on
        // to the base handling.
        if (errorHandleResult.HasErrorData)
        {
            var apiError = (ResponseError) errorHandleResult.ErrorData;
            Logger.LogWarning(string.Format("Operation has failed with API error. Operation: {0}, API error code: {1}, Message: {2}",
                GetType().Name, apiError.Code, apiError.Message), "NETWORKING");
            ProcessApiError(apiError);
            return true;
        }
        return false;
    }

    private void HandleUnknownApiError()
    {
        // The handler is held as the base type and cast back; the constructor only accepts
        // ITroopersOperationsFailureHandler, so the cast holds for objects built through it.
        var handler = (ITroopersOperationsFailureHandler) OperationsFailureHandler;
        handler.HandleUnkownApiError();
    }

    private void HandleNewClientVersionAvailable()
    {
        var handler = (ITroopersOperationsFailureHandler)OperationsFailureHandler;
        handler.HandleNewClientVersionIsAvailable();
    }

    private void HandleInternalServerError()
    {
        var handler = (ITroopersOperationsFailureHandler)OperationsFailureHandler;
        handler.HandleInternalServerError();
    }

    private void UpdateServerDeltaTime(DateTime serverUtcTime)
    {
        Logger.Log(string.Format("Updating delta time with server. Server UTC Time: {0}, Response Time: {1}", serverUtcTime, RTT), "NETWORKING");
        // RTT is passed along with the server time so the offset update has the round-trip time of
        // this request.
        ServerTime.UpdateServerDeltaTime(serverUtcTime, RTT);
    }
}
