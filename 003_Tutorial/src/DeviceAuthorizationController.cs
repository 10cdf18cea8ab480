/*
 * Runs device-based login and registration by creating a fresh flow object for each request and
 * turning its outcome into this class's events. IsAuthorizationInProgress is set to true when a
 * flow starts. Every success and failure handler resets it to false before raising the matching
 * event, so subscribers already see it cleared.
 */
using System;

public sealed class DeviceAuthorizationController
{
    private readonly IAuthorizationComponent authComponent;

    public DeviceAuthorizationController(IAuthorizationComponent authComponent)
    {
        this.authComponent = authComponent;
    }

    public event Action<LoginSucceededEventArgs> LoginSucceeded;

    public event Action<AuthorizationResponseErrorEventArgs> LoginFailed;

    public event Action<RegistrationSucceededEventArgs> RegistrationSucceeded;

    public event Action<AuthorizationResponseErrorEventArgs> RegistrationFailed;

    /// <summary>
    /// Shared by login and registration. If a second request starts while one is running, the flag
    /// stays true, and the first flow to finish resets it to false even while the other is still
    /// pending.
    /// </summary>
    public bool IsAuthorizationInProgress { get; private set; }

    public void Login(string pushwooshId)
    {
        this.IsAuthorizationInProgress = true;

        // Each call makes a new flow, because a flow instance runs only once. Handlers are
        // attached before StartFlow so that a result reported during the call is not lost.
        var loginFlow = new DeviceLoginFlow(pushwooshId, this.authComponent);
        loginFlow.Successful += this.LoginFlow_Successful;
        loginFlow.Failed += this.LoginFlow_Failed;
        loginFlow.StartFlow();
    }

    public void Register(string playerName, string pushwooshId)
    {
        // The name is checked before the flag is set and before any flow is created.
        AssertUtils.NotEmpty(playerName, "playerName");

        this.IsAuthorizationInProgress = true;

        var flow = new DeviceRegistrationFlow(this.authComponent, pushwooshId, playerName);
        flow.Successful += this.RegistrationFlow_Successful;
        flow.Failed += this.RegistrationFlow_Failed;
        flow.StartFlow();
    }

    private void LoginFlow_Successful(LoginSucceededEventArgs e)
    {
        this.IsAuthorizationInProgress = false;
        Logger.Log("Device Login operation has succeeded.", "CONTROLLERS");

        this.OnLoginSucceeded(e);
    }

    /// <summary>
    /// The event is raised before anything is logged. PlayerNotFound is logged at the normal level,
    /// and every other failure reason is logged as an error.
    /// </summary>
    private void LoginFlow_Failed(AuthorizationResponseErrorEventArgs e)
    {
        this.IsAuthorizationInProgress = false;
        this.OnLoginFailed(e);

        if (e.FailureReason == AuthorizationFailureReason.PlayerNotFound)
        {
            Logger.Log(string.Format("Device Login failed. Player not found. Message: {0}", e.ErrorMessage), "CONTROLLERS");
        }
        else
        {
            Logger.LogError(
                string.Format("Device Login failed. ApiFailureReason {0} Message: {1}.", e.FailureReason, e.ErrorMessage),
                "CONTROLLERS");
        }
    }

    private void RegistrationFlow_Successful(RegistrationSucceededEventArgs e)
    {
        this.IsAuthorizationInProgress = false;
        Logger.Log("Device Registration operation has succeeded.", "CONTROLLERS");

        this.OnRegistrationSucceeded(e);
    }

    /// <summary>
    /// Every registration failure is logged as an error, and the log entry is written before the
    /// event is raised.
    /// </summary>
    private void RegistrationFlow_Failed(AuthorizationResponseErrorEventArgs e)
    {
        this.IsAuthorizationInProgress = false;
        Logger.LogError(
            string.Format("Registration failed. ApiFailureReason {0} Message: {1}.", e.FailureReason, e.ErrorMessage),
            "CONTROLLERS");

        this.OnRegistrationFailed(e);
    }

    /// <summary>
    /// Uses the same null-safe local-copy pattern as the other event raisers.
    /// </summary>
    private void OnLoginSucceeded(LoginSucceededEventArgs e)
    {
        var handler = this.LoginSucceeded;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnLoginFailed(AuthorizationResponseErrorEventArgs e)
    {
        var handler = this.LoginFailed;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnRegistrationSucceeded(RegistrationSucceededEventArgs e)
    {
        var handler = this.RegistrationSucceeded;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnRegistrationFailed(AuthorizationResponseErrorEventArgs e)
    {
        var handler = this.RegistrationFailed;
        if (handler != null)
        {
            handler(e);
        }
    }
}
