/*
 * Builds Google Play account operations against the game server. Login and social-network connect
 * each log, append a Google path to the current server URL and return a new operation with the
 * shared REST client and failure handler. Connect also hands on the offers synchronization handler
 * given at construction. Registration is not offered and throws NotSupportedException.
 */
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

public sealed class GooglePlayAuthorizationComponent : RestComponent, IAuthorizationComponent {
    private readonly IOffersSynchronizationHandler offersSynchronizationHandler;

    public GooglePlayAuthorizationComponent(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler)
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
        // GooglePlayLoginData. Any other LoginData makes this cast throw InvalidCastException.
        SocialNetworkLoginData data = (SocialNetworkLoginData)loginData;

        // Unlike the Game Center variant, this also logs the social network player id.
        Logger.Log(
            string.Format("Create GOOGLE PLAY LOGIN operation. Params: deviceId: {0}, Config version: {1}, Social Network Player ID {2}" ,
            data.DeviceId,
            data.GameConfigVersion,
            data.SocialNetworkPlayerId),
            LogTags.NETWORKING
        );

        string url = Game.ServerUrl + "/api/account/google/login";
        return new LoginOperation(WebClient, PocketTroopsOperationsFailureHandler, data, url);
    }

    public IAsyncOperation<RegistrationSucceededEventArgs> Registration(RegistrationData data) {
        throw new System.NotSupportedException();
    }


    public IAsyncOperation<ConnectSocialNetworkEventArgs> ConnectToSocialNetwork(SocialNetworkAccessData data) {
        Logger.Log("Create GOOGLE PLAY CONNECT operation.",LogTags.NETWORKING);

        string url = Game.ServerUrl + "/api/account/google/connect";
        return new ConnectSocialNetworkOperation(WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, data, url);
    }
}
