/*
 * Sends one device login request and reports its result once, through Successful or Failed. The
 * request is built from the device id, app credentials, client and config versions and the push
 * id. A small state machine makes each instance single use. StartFlow runs only from NotStarted,
 * and the operation handlers act only while Started, then move to Finished. A late or repeated
 * callback is therefore ignored with a warning.
 */
using System;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Unity.Common.Core;

public sealed class DeviceLoginFlow
{
    private readonly string pushWooshId;
    private readonly IAuthorizationComponent authComponent;

    /// <summary>
    /// Starts at NotStarted, because that is the enum's first value and the constructor never
    /// assigns this field.
    /// </summary>
    private FlowState currentState;

    public DeviceLoginFlow(string pushWooshId, IAuthorizationComponent authorizationComponent)
    {
        this.pushWooshId = pushWooshId;
        this.authComponent = authorizationComponent;
    }

    public event Action<LoginSucceededEventArgs> Successful;

    public event Action<AuthorizationResponseErrorEventArgs> Failed;

    public void StartFlow()
    {
        if (this.currentState != FlowState.NotStarted)
        {
            Logger.LogWarning("The current state of flow must be NotStarted.", "CONTROLLERS");
            return;
        }

        // The state moves to Started before the request goes out, so a callback fired during Send
        // passes the Started check.
        this.currentState = FlowState.Started;

        this.Login();
    }

    private void Login()
    {
        var deviceId = DeviceIdentity.GetDeviceId();
        // The configuration is read again below for ClientVersion. The config versions come from
        // the game's loaded configs.
        var appCredentials = ConfigurationManager<AppConfiguration>.Configuration.Credentials;

        var loginData = new LoginData
        {
            DeviceId = deviceId,
            BundleId = appCredentials.BundleIdentifier,
            GameConfigVersion = ((ConfigBase)GameContext.GameConfig).Version,
            PvEConfigVersion = GameContext.PvEConfig.Version,
            PresentationConfigVersion = ((ConfigBase)GameContext.PresentationConfig).Version,
            PushWooshHardwareId = this.pushWooshId,
            ClientVersion = ConfigurationManager<AppConfiguration>.Configuration.Version,
            StoreIdentity = appCredentials.StoreIdentity
        };

        // The cast requires the component to return a LoginOperation. Any other type throws
        // InvalidCastException before a handler is attached or the request is sent.
        var operation = (LoginOperation)this.authComponent.Login(loginData);

        // Handlers are attached before Send for the same reason the state is set early.
        operation.Succeeded += this.Authorization_LoginSucceeded;
        operation.Failed += this.Authorization_LoginFailed;

        operation.Send();
    }

    private void Authorization_LoginSucceeded(LoginSucceededEventArgs e)
    {
        if (this.currentState != FlowState.Started)
        {
            Logger.LogWarning(
                string.Format(
                    "You are trying to execute LoginSucceeded handler. But currentState is {0}. Expected State {1}",
                    this.currentState,
                    FlowState.Started),
                "CONTROLLERS");
            return;
        }

        this.currentState = FlowState.Finished;
        this.OnSuccessful(e);
    }

    private void Authorization_LoginFailed(AuthorizationResponseErrorEventArgs e)
    {
        if (this.currentState != FlowState.Started)
        {
            Logger.LogWarning(
                string.Format(
                    "You are trying to execute LoginSucceeded handler. But currentState is {0}. Expected State {1}",
                    this.currentState,
                    FlowState.Started),
                "CONTROLLERS");
            return;
        }

        this.currentState = FlowState.Finished;

        // A null error is replaced by one whose reason is NotSpecified. This lets subscribers such
        // as DeviceAuthorizationController read FailureReason without checking for null.
        var args = e ?? new AuthorizationResponseErrorEventArgs { FailureReason = AuthorizationFailureReason.NotSpecified };
        this.OnFailed(args);
    }

    private void OnSuccessful(LoginSucceededEventArgs e)
    {
        var handler = this.Successful;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnFailed(AuthorizationResponseErrorEventArgs e)
    {
        var handler = this.Failed;
        if (handler != null)
        {
            handler(e);
        }
    }

    private enum FlowState
    {
        NotStarted,
        Started,
        Finished
    }
}
