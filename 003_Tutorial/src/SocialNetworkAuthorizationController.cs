/*
 * Drives social-network login and connect for one configured network and turns their outcomes into
 * events, stored login tokens, popups and scene changes. Login and Connect each build a fresh flow
 * object, subscribe to its three outcome events and start it. The private handlers then clear
 * IsAuthorizationInProgress, store or delete tokens, and either re-raise the outcome or log out
 * and return to the start scene. The account-changed flag from a successful login is kept until
 * the next Logout, which then also returns to the start scene.
 */
using System;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Localization;
using Dranera.Unity.Common.Localization.Interactivity;
using Dranera.Unity.Common.Networking.Rest;

public sealed class SocialNetworkAuthorizationController {
    private readonly Game game;
    private readonly SocialNetworkManager socialNetwork;
    private readonly IAuthorizationComponent authorizationComponent;
    private readonly ISocialConnectionConfiguration socialConnectionConfig;

    /// <summary>
    /// Set from the last successful login. Only Logout reads and clears it, so a changed account
    /// forces one return to the start scene.
    /// </summary>
    private bool isAccountChanged = false;
    /// <summary>
    /// Stores and deletes server login tokens keyed by social user id: after a successful login or
    /// connect, and after an invalid-token failure.
    /// </summary>
    private SocialLoginTokenProvider loginTokenProvider = new SocialLoginTokenProvider();

    public SocialNetworkAuthorizationController(Game game, SocialNetworkManager socialNetwork, IAuthorizationComponent authorizationComponent, ISocialConnectionConfiguration socialConnectionConfig) {
        this.game = game;
        this.socialNetwork = socialNetwork;
        this.authorizationComponent = authorizationComponent;
        this.socialConnectionConfig = socialConnectionConfig;
    }

    public event Action<LoginSucceededEventArgs> LoginSucceeded;
    public event Action<AuthorizationResponseErrorEventArgs> LoginFailed;
    public event Action ConnectSuccessful;
    public event Action ConnectFailed;
    public event Action<SocialNetworkErrorEventArgs> ErrorOccurred;
    public event Action<EventArgs> LoggedOut;

    public bool IsLoggedInSocialNetwork {
        get { return socialNetwork.IsLoggedIn; }
    }

    /// <summary>
    /// Set true when Login or Connect starts. Every outcome handler of both flows sets it back to
    /// false, and so does Logout.
    /// </summary>
    public bool IsAuthorizationInProgress { get; private set; }

    public void Login() {
        LogMessage("Start LOGIN flow.");
        IsAuthorizationInProgress = true;

        // Each call makes a new flow, because a flow instance runs StartFlow only once.
        var loginFlow = new SocialNetworkLoginFlow(game.PushwooshId, socialNetwork, authorizationComponent);
        loginFlow.Successful += LoginFlow_Successful;
        loginFlow.ErrorOccurred += LoginFlow_ErrorOccurred;
        loginFlow.Failed += LoginFlow_Failed;
        loginFlow.StartFlow();
    }

    public void Connect(){
        LogMessage("Start CONNECT flow.");
        IsAuthorizationInProgress = true;

        var connectFlow = new SocialNetworkConnectFlow(socialNetwork, socialConnectionConfig, authorizationComponent);
        connectFlow.Successful += ConnectFlow_Successful;
        connectFlow.Failed += ConnectFlow_Failed;
        connectFlow.ErrorOccurred += ConnectFlow_ErrorOccurred;
        connectFlow.StartFlow();
    }

    public void Logout() {
        // Does nothing, and raises no LoggedOut, when the social network reports no logged-in
        // user.
        if ( IsLoggedInSocialNetwork ) {
            IsAuthorizationInProgress = false;
            LogMessage("Logout from social network.");
            socialNetwork.LogOut();
            OnLoggedOut(EventArgs.Empty);

            // Only after a login that reported a changed account. The flag is cleared first so the
            // start-scene jump happens once.
            if (isAccountChanged) {
                isAccountChanged = false;
                GoToStartScene();
            }
        }
    }

    /// <summary>
    /// Unlike Logout, this acts whether or not the network reports a login, and it always ends on
    /// the start scene. It is used as the close action of the failure popups.
    /// </summary>
    private void LogoutOnStartScene() {
        socialNetwork.LogOut();
        OnLoggedOut(EventArgs.Empty);
        GoToStartScene();
    }

    private void GoToStartScene() {
        // Replaces the current location with an unauthorized one on the start scene.
        var location = new UnauthorizedLocation(game);
        game.ChangeLocation(location, Scene.Start, true);
    }

    /// <summary>
    /// Each network entry present in the login response is stored under its InternalId together
    /// with its expiry, so both, one or none may be stored.
    /// </summary>
    private void StoreSocialConnectionsToken(SocialConnectionsData data ) {
        if(data.Google != null) {
            Logger.Log("Social Network Auth Controller ### Store Login Token for Google Play after Login operation.", LogTags.SOCIAL);
            var logintToken = new SocialLoginToken(data.Google.LoginToken, data.Google.LoginTokenExpirationDate);
            loginTokenProvider.StoreToken(data.Google.InternalId, logintToken);
        }

        if (data.GameCenter != null) {
            Logger.Log("Social Network Auth Controller ### Store Login Token for Game Center after Login operation.",LogTags.SOCIAL);
            var logintToken = new SocialLoginToken(data.GameCenter.LoginToken, data.GameCenter.LoginTokenExpirationDate);
            loginTokenProvider.StoreToken(data.GameCenter.InternalId, logintToken);
        }
    }

    private void LogMessage(string message) {
        Logger.Log(string.Format("Social Network: {0}. {1}", socialConnectionConfig.SocialNetworkInfo.Name, message),LogTags.SOCIAL);
    }

    private void LogWarning(string message) {
        Logger.LogWarning(string.Format("Social Network: {0}. {1}", socialConnectionConfig.SocialNetworkInfo.Name, message),LogTags.SOCIAL);
    }

    private void ShowConfirmationPopup(string message, Action onClose) {
        string title = Loc.GetTranslation("Social", "AuthTitle");
        PopupManager.ShowActionConfirmationDialog(title, message, onClose);
    }

    private void ShowOptionPopup(string message, PopupOptionInfo option1, PopupOptionInfo option2, Action onCancel = null) {
        string title = Loc.GetTranslation("Social", "AuthTitle");
        PopupManager.ShowOptions(title, message, option1, option2, onCancel);
    }

    private void ProcessSocialAccountConnectedToAnotherArmy(SocialNetworkName socialNetworkName,string deviceArmyName, string socialAccountArmyName) {

        // The name shown is the social user's first and last name joined by a space; for example
        // "A" and "B" give "A B".
        string message = LocUtils.Social.GetPlayerSocialAccountConnectedToAnotherArmyMessage(socialNetworkName, GetSocialNetworkUserName());

        // Choosing the social account's army only returns to the start scene and stays logged in
        // to the network. Choosing the device army, or cancelling, calls Logout.
        var option1 = new PopupOptionInfo(socialAccountArmyName, PopupOptionInfo.ButtonColorType.Green, () => GoToStartScene());
        var option2 = new PopupOptionInfo(deviceArmyName, PopupOptionInfo.ButtonColorType.Green, () => Logout());
        ShowOptionPopup(message, option1, option2, () => Logout());
    }

    private string GetSocialNetworkUserName() {
        SocialNetworkUser user = socialNetwork.Player;
        string name = string.Format("{0} {1}", user.FirstName, user.LastName);
        return name;
    }

    private void LoginFlow_Successful(LoginSucceededEventArgs e) {
        IsAuthorizationInProgress = false;
        // Tokens are stored and the account-changed flag saved before LoginSucceeded is raised.
        StoreSocialConnectionsToken(e.PlayerData.SocialConnectionsData);
        isAccountChanged = e.IsAccountChanged;
        OnLoginSucceeded(e);

        LogMessage(string.Format("Social Login operation has succeeded. IsAcountChanged: {0}",e.IsAccountChanged));
    }

    private void LoginFlow_Failed(AuthorizationResponseErrorEventArgs e) {
        IsAuthorizationInProgress = false;
        isAccountChanged = false;

        // For an invalid stored token, the token is deleted under the current player id and the
        // start scene is reloaded without logging out of the network; if no player is logged in,
        // nothing happens here. Every other reason logs out and returns to the start scene.
        switch (e.FailureReason) {
            case AuthorizationFailureReason.InvalidSocialLoginToken:
                if (socialNetwork.IsLoggedIn && socialNetwork.Player != null) {
                    Logger.Log("Social Network Auth Controller ### Login failed: Invalid Social Login Token.",LogTags.SOCIAL);
                    loginTokenProvider.DeleteToken(socialNetwork.Player.Id);
                    GoToStartScene();
                }
                break;
            default:
                SocialNetworkName socialNetworkName = socialConnectionConfig.SocialNetworkInfo.Name;
                LogWarning(string.Format("Social Login to network {0} Failed. Reason: {1} Message: {2}.",socialNetworkName , e.FailureReason, e.ErrorMessage));
                LogoutOnStartScene();
                break;
        }

        // Raised for every failure reason, after any scene change above.
        OnLoginFailed(e);
    }

    private void LoginFlow_ErrorOccurred(SocialNetworkErrorEventArgs e) {
        IsAuthorizationInProgress = false;
        // Subscribers are told before the logout and scene change, which is the opposite order to
        // login failure.
        OnErrorOccurred(e);

        LogWarning(string.Format("An error has occurred while user try to login to social network. Error Type: {0} Description: {1}", e.ErrorType, e.ErrorMessage));
        LogoutOnStartScene();
    }

    private void ConnectFlow_Successful(ConnectSocialNetworkEventArgs e) {
        IsAuthorizationInProgress = false;
        Logger.Log("Social Network Auth Controller ### Store Login Token for after Connect operation.",LogTags.SOCIAL);
        // Connect stores a single token under the id from the response, whereas login stores one
        // per network entry in the response.
        loginTokenProvider.StoreToken(e.SocialId, new SocialLoginToken(e.LoginToken,e.LoginTokenExpirationDate));
        OnConnectSuccessful();

        LogMessage("Connect to social network successful.");
    }

    private void ConnectFlow_Failed(SocialConnectResponseErrorEventArgs e) {
        SocialNetworkName socialNetworkName = socialConnectionConfig.SocialNetworkInfo.Name;
        LogWarning(string.Format("Connect to social network {0} failed. Reason: {1} Message: {2}.",socialNetworkName , e.FailureReason, e.ErrorMessage));

        IsAuthorizationInProgress = false;
        // ConnectFailed is raised before any popup. Every reason except
        // SocialAccountConnectedToAnotherArmy shows a message whose close logs out and returns to
        // the start scene.
        OnConnectFailed();

        switch (e.FailureReason) {
            case SocialConnectFailureReason.InvalidSocialCredentials:
                string invalidCredentialsMessage = LocUtils.Social.GetInvalidClientCredentialsMessage(socialNetworkName);
                ShowConfirmationPopup(invalidCredentialsMessage, LogoutOnStartScene);
                break;
            case SocialConnectFailureReason.ArmyAlreadyConnected:
                string armyAlreadyConnectedMessage = LocUtils.Social.GetPlayerConnectedToAnotherSocialAccountMessage(socialNetworkName);
                ShowConfirmationPopup(armyAlreadyConnectedMessage, LogoutOnStartScene);
                break;
            case SocialConnectFailureReason.SocialAccountConnectedToAnotherArmy:
                ProcessSocialAccountConnectedToAnotherArmy(socialNetworkName, e.DeviceArmyName, e.SocialAccountArmyName);
                break;
            // External errors and unlisted reasons share the same unspecified-error text.
            case SocialConnectFailureReason.SocialExternalError:
                string notSpecifiedMessage = Loc.GetTranslation("Social", "NotSpecifiedAuthError");
                ShowConfirmationPopup(notSpecifiedMessage, LogoutOnStartScene);
                break;
            default:
                string defaultmessage = Loc.GetTranslation("Social", "NotSpecifiedAuthError");
                ShowConfirmationPopup(defaultmessage, LogoutOnStartScene);
                break;
        }
    }

    private void ConnectFlow_ErrorOccurred(SocialNetworkErrorEventArgs e) {
        IsAuthorizationInProgress = false;
        SocialNetworkName socialNetworkName = socialConnectionConfig.SocialNetworkInfo.Name;

        // Any access error during connect shows the invalid-credentials text, whatever ErrorType
        // holds.
        string invalidCredentialsMessage = LocUtils.Social.GetInvalidClientCredentialsMessage(socialNetworkName);
        ShowConfirmationPopup(invalidCredentialsMessage, LogoutOnStartScene);

        OnErrorOccurred(e);
        LogWarning(string.Format("An error has occurred while user try to connect to social network. Error Type: {0} Description: {1}",e.ErrorType , e.ErrorMessage));
    }

    private void OnLoginSucceeded(LoginSucceededEventArgs e) {
        // The delegate is copied to a local so that a subscriber removed between the null check
        // and the call cannot cause a NullReferenceException. The other On helpers follow the same
        // pattern.
        var handler = LoginSucceeded;
        if (handler != null) {
            handler(e);
        }
    }

    private void OnLoginFailed(AuthorizationResponseErrorEventArgs e) {
        var handler = LoginFailed;
        if (handler != null) {
            handler(e);
        }
    }

    private void OnConnectSuccessful() {
        var handler = ConnectSuccessful;
        if (handler != null) {
            handler();
        }
    }

    private void OnLoggedOut(EventArgs e) {
        var handler = LoggedOut;
        if (handler != null) {
            handler(e);
        }
    }

    private void OnErrorOccurred(SocialNetworkErrorEventArgs e) {
        var handler = ErrorOccurred;
        if(handler != null) {
            handler(e);
        }
    }

    private void OnConnectFailed() {
        var handler = ConnectFailed;
        if (handler != null) {
            handler();
        }
    }
}
