/*
 * Sends one device registration request and reports the outcome once, through Successful or
 * Failed. The request carries the chosen player name, the device's locale country code, app
 * credentials, client and config versions and the push id. It uses the same single-use state
 * machine as the device login flow. StartFlow runs only from NotStarted, and the operation
 * callbacks act only while Started before moving to Finished, so any later callback just logs a
 * warning.
 */
using System;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Unity.Common.Core;

public class DeviceRegistrationFlow
{
    private readonly string pushWooshId;
    private readonly string playerName;
    private readonly IAuthorizationComponent authComponent;

    /// <summary>
    /// Stays at its default, NotStarted, until StartFlow runs.
    /// </summary>
    private FlowState currentState;

    public DeviceRegistrationFlow(IAuthorizationComponent authComponent, string pushWooshId, string playerName)
    {
        this.playerName = playerName;
        this.pushWooshId = pushWooshId;
        this.authComponent = authComponent;
    }

    public event Action<RegistrationSucceededEventArgs> Successful;

    public event Action<AuthorizationResponseErrorEventArgs> Failed;

    public void StartFlow()
    {
        if (this.currentState != FlowState.NotStarted)
        {
            Logger.LogWarning("The current state of flow must be NotStarted.", "CONTROLLERS");
            return;
        }

        // Set before Register so that a result delivered synchronously by Send is still accepted.
        this.currentState = FlowState.Started;

        this.Register();
    }

    private void Register()
    {
        var deviceId = DeviceIdentity.GetDeviceId();
        // The country is read from the device locale each time a flow registers.
        var locale = DeviceLocationWrapper.GetDeviceLocaleCountryCode();
        var appCredentials = ConfigurationManager<AppConfiguration>.Configuration.Credentials;

        var registrationData = new RegistrationData
        {
            Name = this.playerName,
            Country = locale,
            BundleId = appCredentials.BundleIdentifier,
            DeviceId = deviceId,
            GameConfigVersion = ((ConfigBase)GameContext.GameConfig).Version,
            PvEConfigVersion = GameContext.PvEConfig.Version,
            PresentationConfigVersion = ((ConfigBase)GameContext.PresentationConfig).Version,
            PushWooshHardwareId = this.pushWooshId,
            ClientVersion = ConfigurationManager<AppConfiguration>.Configuration.Version,
            StoreIdentity = appCredentials.StoreIdentity
        };

        // The cast requires the component to return a RegistrationOperation. Any other type throws
        // InvalidCastException before the request is sent.
        var operation = (RegistrationOperation)this.authComponent.Registration(registrationData);

        // Handlers are attached before Send so that no result is missed.
        operation.Succeeded += this.Authorization_RegistrationSucceeded;
        operation.Failed += this.Authorization_RegistrationFailed;

        operation.Send();
    }

    /// <summary>
    /// The first callback to arrive while Started wins. Moving to Finished turns any later success
    /// or failure into a logged no-op.
    /// </summary>
    private void Authorization_RegistrationSucceeded(RegistrationSucceededEventArgs args)
    {
        if (this.currentState != FlowState.Started)
        {
            Logger.LogWarning(
                string.Format(
                    "You are trying to execute RegistrationSucceeded handler. But currentState is {0}. Expected State {1}",
                    this.currentState,
                    FlowState.Started),
                "CONTROLLERS");
            return;
        }

        this.currentState = FlowState.Finished;
        this.OnSuccessful(args);
    }

    private void Authorization_RegistrationFailed(AuthorizationResponseErrorEventArgs args)
    {
        if (this.currentState != FlowState.Started)
        {
            Logger.LogWarning(
                string.Format(
                    "You are trying to execute RegistrationFailed handler. But currentState is {0}. Expected State {1}",
                    this.currentState,
                    FlowState.Started),
                "CONTROLLERS");
            return;
        }

        this.currentState = FlowState.Finished;
        this.OnFailed(args);
    }

    private void OnSuccessful(RegistrationSucceededEventArgs args)
    {
        var handler = this.Successful;
        if (handler != null)
        {
            handler(args);
        }
    }

    private void OnFailed(AuthorizationResponseErrorEventArgs args)
    {
        var handler = this.Failed;
        if (handler != null)
        {
            handler(args);
        }
    }

    private enum FlowState
    {
        NotStarted,
        Started,
        Finished
    }
}
