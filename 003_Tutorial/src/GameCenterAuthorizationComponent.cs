/*
 * Builds Game Center account operations against the game server. Login and social-network connect
 * each log, append a Game Center path to the current server URL and return a new operation
 * carrying the shared REST client and failure handler. Connect also passes along the offers
 * synchronization handler given at construction. Registration is not offered and throws
 * NotSupportedException.
 */
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

public sealed class GameCenterAuthorizationComponent : RestComponent, IAuthorizationComponent {
    private readonly IOffersSynchronizationHandler offersSynchronizationHandler;

    public GameCenterAuthorizationComponent(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler)
        : base(webClient, operationsFailureHandler) {
            this.offersSynchronizationHandler = offersSynchronizationHandler;
    }

    /// <summary>
    /// Casts the base handler back to the interface type the constructor required.
    /// </summary>
    private ITroopersOperationsFailureHandler PocketTroopsOperationsFailureHandler {
        get { return (ITroopersOperationsFailureHandler)OperationsFailureHandler; }
    }

    private Game Game {
        get { return GameContext.Game; }
    }

    public IAsyncOperation<LoginSucceededEventArgs> Login(LoginData loginData) {
        // Callers must pass SocialNetworkLoginData or a subtype, such as the login flow's
        // GameCenterLoginData. Any other LoginData makes this cast throw InvalidCastException.
        SocialNetworkLoginData data = (SocialNetworkLoginData)loginData;

        var logMessage = string.Format("Create GameCenter LOGIN operation. Params: deviceId: {0}, Config version: {1}", data.DeviceId, data.GameConfigVersion);
        Logger.Log(logMessage,LogTags.NETWORKING);

        string url = Game.ServerUrl + "/api/account/gamecenter/login";
        return new LoginOperation(WebClient, PocketTroopsOperationsFailureHandler, data, url);
    }

    public IAsyncOperation<RegistrationSucceededEventArgs> Registration(RegistrationData data) {
        throw new System.NotSupportedException();
    }

    public IAsyncOperation<ConnectSocialNetworkEventArgs> ConnectToSocialNetwork(SocialNetworkAccessData data) {
        Logger.Log("Create GameCenter CONNECT operation.",LogTags.NETWORKING);

        string url = Game.ServerUrl + "/api/account/gamecenter/connect";
        return new ConnectSocialNetworkOperation(WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, data, url);
    }
}
