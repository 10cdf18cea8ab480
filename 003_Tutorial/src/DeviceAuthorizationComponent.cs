/*
 * Builds device-based account operations. Each call logs its parameters, appends a path to the
 * current game's server URL and wraps it in an operation with the shared REST client and failure
 * handler. Login and registration are supported, while connecting a social network throws
 * NotSupportedException.
 */
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

public sealed class DeviceAuthorizationComponent : RestComponent, IAuthorizationComponent
{
    public DeviceAuthorizationComponent(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler) {
    }

    /// <summary>
    /// Casts the base class's handler back to the interface type the constructor required, so the
    /// operations receive that richer type.
    /// </summary>
    private ITroopersOperationsFailureHandler PocketTroopsOperationsFailureHandler {
        get { return (ITroopersOperationsFailureHandler)OperationsFailureHandler; }
    }

    /// <summary>
    /// Read on every call, so each URL is built from the server URL current at that moment.
    /// </summary>
    private Game Game {
        get { return GameContext.Game; }
    }

    public IAsyncOperation<LoginSucceededEventArgs> Login(LoginData data)
    {
        Logger.Log( string.Format(
            "Create LOGIN operation. Params: deviceId: {0}, Config version: {1}", data.DeviceId, data.GameConfigVersion),
            LogTags.NETWORKING
        );

        string url = Game.ServerUrl + "/api/account/device/login";
        return new LoginOperation(WebClient, PocketTroopsOperationsFailureHandler, data, url);
    }

    public IAsyncOperation<RegistrationSucceededEventArgs> Registration(RegistrationData data)
    {
        Logger.Log(
            string.Format("Create REGISTRATION operation. Params: deviceId: {0}; armyName: {1}; Country: {2}", data.DeviceId, data.Name, data.Country),
            LogTags.NETWORKING
        );

        string url = Game.ServerUrl + "/api/account/device/register";
        return new RegistrationOperation(WebClient, PocketTroopsOperationsFailureHandler, url, data);
    }

    public IAsyncOperation<ConnectSocialNetworkEventArgs> ConnectToSocialNetwork(SocialNetworkAccessData data) {
        throw new System.NotSupportedException();
    }
}
