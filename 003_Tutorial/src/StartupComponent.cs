/*
 * Builds the operation that asks the web API for the game server URL. It uses the active host from
 * app configuration rather than the game's server URL.
 */
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

public sealed class StartupComponent : RestComponent, IStartupComponent
{
    public StartupComponent(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler)
        : base(webClient,operationsFailureHandler) {
    }

    private ITroopersOperationsFailureHandler PocketTroopsOperationsFailureHandler {
        get { return (ITroopersOperationsFailureHandler)OperationsFailureHandler; }
    }

    public IAsyncOperation<ServerUrlEventArgs> GetServerUrl(string version, string deviceId)
    {
        Logger.Log("Create GET SERVER URL operation",LogTags.NETWORKING);

        string host = ConfigurationManager<AppConfiguration>.Configuration.WebApiConnections.GetActiveUrl();
        // For version 1.2 and device id abc, the URL is the host followed by
        // /services/serverurl/1.2?deviceId=abc.
        string serverApiPattern = host + "/services/serverurl/{0}?deviceId={1}";
        string url = string.Format(serverApiPattern, version, deviceId);
        return new GetServerUrlOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
    }
}
