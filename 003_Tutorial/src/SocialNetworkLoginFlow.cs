/*
 * Runs one social-network login from start to finish. It first obtains access data from the
 * network through an access flow, then builds login data and sends a login operation to the
 * server, reporting the result through its events. A state field guards each step, so late or
 * repeated callbacks are logged and ignored. ErrorOccurred reports access-flow failures, while
 * Successful and Failed report the outcome of the server login.
 */
using System;
using ExitGames.Client.Photon;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;
using UnityEngine;
using Dranera.Unity.Common.Core.Device;
using Dranera.Troopers.Common.Configuration;

public class SocialNetworkLoginFlow {
    /// <summary>
    /// The expected path is NotStarted, Started, AccessReceived, then Finished. An access failure
    /// received while still subscribed moves the flow to FinishedWithError.
    /// </summary>
    private enum FlowState {
        NotStarted = 0,
        Started = 1,
        AccessReceived = 2,
        Finished = 4,
        FinishedWithError = 5
    }

    private readonly string pushWooshId;
    private readonly SocialNetworkAccessFlow socialNetworkAccessFlow;
    private readonly IAuthorizationComponent authorizationComponent;

    private FlowState currentState;
    /// <summary>
    /// Supplies a previously stored server login token for the social user, if one exists.
    /// </summary>
    private readonly SocialLoginTokenProvider loginTokenProvider = new SocialLoginTokenProvider();

    public SocialNetworkLoginFlow(string pushWooshId, SocialNetworkManager socialNetwork, IAuthorizationComponent authorizationComponent) {
        this.pushWooshId = pushWooshId;
        this.authorizationComponent = authorizationComponent;

        currentState = FlowState.NotStarted;
        socialNetworkAccessFlow = new SocialNetworkAccessFlow(socialNetwork);
    }

    public event Action<LoginSucceededEventArgs> Successful;
    public event Action<AuthorizationResponseErrorEventArgs> Failed;
    public event Action<SocialNetworkErrorEventArgs> ErrorOccurred;

    public void StartFlow() {
        // A flow instance is single-use: once started, further calls only log a warning.
        if (currentState != FlowState.NotStarted) {
            Logger.LogWarning("The current state of flow must be NotStarted.", LogTags.SOCIAL);
            return;
        }

        // Handlers are attached and the state is set before the access flow starts, so a result
        // raised during StartFlow itself still passes the Started check.
        Subscribe();
        currentState = FlowState.Started;
        socialNetworkAccessFlow.StartFlow();
    }

    private void Subscribe() {
        socialNetworkAccessFlow.Successful += SocialNetworkAccessFlow_Successful;
        socialNetworkAccessFlow.Failed += SocialNetworkAccessFlow_Failed;
    }

    private void Unsubscribe() {
        socialNetworkAccessFlow.Successful -= SocialNetworkAccessFlow_Successful;
        socialNetworkAccessFlow.Failed -= SocialNetworkAccessFlow_Failed;
    }

    /// <summary>
    /// Has no state check, so an access failure ends the flow even after access was received.
    /// </summary>
    private void HandleFlowError(SocialNetworkErrorEventArgs args) {
        currentState = FlowState.FinishedWithError;
        Unsubscribe();
        OnErrorOccurred(args);
    }

    private void Login(string pushWooshHardwareId, SocialNetworkAccessData socialNetworkAccessData) {
        string deviceId = DeviceIdentity.GetDeviceId();
        SocialNetworkLoginData data;
        // Looked up before branching. A non-empty stored token takes priority over the network's
        // own credentials for both Google Play and Game Center.
        string loginToken = loginTokenProvider.GetToken(socialNetworkAccessData.UserId);

        if (socialNetworkAccessData is GooglePlayAccessData) {
            if (!string.IsNullOrEmpty(loginToken)) {
                // Try login with pre-stored login token
                Logger.Log("Social Network Login Flow ### Google Login with our server login token.", LogTags.SOCIAL);
                data = new GooglePlayLoginData {
                    LoginToken = loginToken
                };
            } else {
                // Login using server auth code
                string authCode = ((GooglePlayAccessData)socialNetworkAccessData).ServerAuthCode;
                Logger.Log("Social Network Login Flow ### Login with Google Server Auth code.",LogTags.SOCIAL);
                data = new GooglePlayLoginData {
                    AuthCode = authCode
                };
            }
        } else if (socialNetworkAccessData is GameCenterAccessData) {
            GameCenterAccessData gameCenterAccessData = (GameCenterAccessData)socialNetworkAccessData;
            if (!string.IsNullOrEmpty(loginToken)) {
                // Try login with pre-stored login token.
                Logger.Log("Social Network Login Flow ### Game Center Login with our server login token.", LogTags.SOCIAL);
                data = new GameCenterLoginData {
                    LoginToken = loginToken
                };
            } else {
                // Login using Game Center data.
                Logger.Log("Social Network Login Flow ### Login with Game Center Data.",LogTags.SOCIAL);
                data = new GameCenterLoginData {
                    GameCenterSignature = gameCenterAccessData.GameCenterSignature,
                    PublicKeyUrl = gameCenterAccessData.PublicKeyUrl,
                    Salt = gameCenterAccessData.Salt,
                    SignatureTimestamp = gameCenterAccessData.SignatureTimestamp
                };
            }
        } else {
            // This is thrown inside the access flow's Successful handler, after the state has
            // already moved to AccessReceived, so none of this flow's events is raised.
            throw new NotImplementedException("Login does not implemented for current access data");
        }

        // Fields common to both networks are filled after the branch, including config versions
        // read from GameContext and the social user id.
        AppCredentials credentials = ConfigurationManager<AppConfiguration>.Configuration.Credentials;

        data.DeviceId = deviceId;
        data.BundleId = credentials.BundleIdentifier;
        data.GameConfigVersion = GameContext.GameConfig.Version;
        data.PvEConfigVersion = GameContext.PvEConfig.Version;
        data.PresentationConfigVersion = GameContext.PresentationConfig.Version;
        data.PushWooshHardwareId = pushWooshHardwareId;
        data.ClientVersion = ConfigurationManager<AppConfiguration>.Configuration.Version;
        data.StoreIdentity = credentials.StoreIdentity;
        data.SocialNetworkPlayerId = socialNetworkAccessData.UserId;

        // The cast requires the authorization component to return a LoginOperation. Subscribing
        // before Send means a result raised during Send is still handled.
        LoginOperation loginOperation = (LoginOperation) authorizationComponent.Login(data);
        // Unsubscribe does not remove these subscriptions. The AccessReceived checks in the
        // handlers stop a second result from raising an event.
        loginOperation.Succeeded += AuthorizationComponent_LoginSucceeded;
        loginOperation.Failed += AuthorizationComponent_LoginFailed;
        loginOperation.Send();
    }


    private void SocialNetworkAccessFlow_Successful(SocialNetworkLoginSuccessfulEventArgs e) {
        if (currentState != FlowState.Started) {
            Logger.LogWarning(string.Format("You are trying to execute SocialNetworkAccessFlow Successful handler. But currentState is {0}. Expected State {1}", currentState, FlowState.Started),LogTags.SOCIAL);
            return;
        }

        currentState = FlowState.AccessReceived;
        Login(pushWooshId, e.AccessData);
    }

    private void SocialNetworkAccessFlow_Failed(SocialNetworkErrorEventArgs e) {
        HandleFlowError(e);
    }

    private void AuthorizationComponent_LoginSucceeded(LoginSucceededEventArgs e) {
        // Rejects results that arrive before access was received or after the flow finished.
        if (currentState != FlowState.AccessReceived) {
            Logger.LogWarning(string.Format("You are trying to execute LoginSucceeded handler. But currentState is {0}. Expected State {1}", currentState, FlowState.AccessReceived),LogTags.SOCIAL);
            return;
        }

        currentState = FlowState.Finished;
        Unsubscribe();

        OnSuccessful(e);
    }

    private void AuthorizationComponent_LoginFailed(AuthorizationResponseErrorEventArgs e) {
        if (currentState != FlowState.AccessReceived) {
            Logger.LogWarning(string.Format("You are trying to execute LoginFailed handler. But currentState is {0}. Expected State {1}", currentState, FlowState.AccessReceived),LogTags.SOCIAL);
            return;
        }
        // A null result is replaced with a NotSpecified reason, so Failed subscribers always
        // receive arguments.
        var args = e ?? new AuthorizationResponseErrorEventArgs { FailureReason = AuthorizationFailureReason.NotSpecified };

        currentState = FlowState.Finished;
        Unsubscribe();

        OnFailed(args);
    }

    /// <summary>
    /// Copies the delegate before the null check so a concurrent unsubscribe cannot cause a
    /// NullReferenceException. OnFailed and OnErrorOccurred do the same.
    /// </summary>
    private void OnSuccessful(LoginSucceededEventArgs args) {
        var handler = Successful;
        if (handler != null) {
            handler(args);
        }
    }

    private void OnFailed(AuthorizationResponseErrorEventArgs args) {
        var handler = Failed;
        if (handler != null) {
            handler(args);
        }
    }

    private void OnErrorOccurred(SocialNetworkErrorEventArgs args) {
        var handler = ErrorOccurred;
        if (handler != null) {
            handler(args);
        }
    }
}
