/*
 * Links the player's account to a social network in two steps. First an inner
 * SocialNetworkAccessFlow signs in through the manager. Then the returned access data is sent
 * through the authorization component as a connect request. The state moves from NotStarted to
 * Started, AccessReceived and Finished, or to FinishedWithError when the sign-in step fails.
 * Sign-in errors come out through ErrorOccurred and a rejected connect request through Failed, so
 * callers need both events to see every failure.
 */
using System;

public class SocialNetworkConnectFlow
{
    private readonly SocialNetworkAccessFlow socialNetworkAccessFlow;

    private readonly IAuthorizationComponent authorizationComponent;

    private FlowState currentState;

    public SocialNetworkConnectFlow(
        SocialNetworkManager socialNetworkManager,
        ISocialConnectionConfiguration socialConnectionConfig,
        IAuthorizationComponent authorizationComponent)
    {
        this.authorizationComponent = authorizationComponent;
        this.currentState = FlowState.NotStarted;
        // The access flow is created once, here. This connect flow can therefore run only one
        // sign-in attempt, which matches its own single-use state.
        this.socialNetworkAccessFlow = new SocialNetworkAccessFlow(socialNetworkManager);
    }

    public event Action<ConnectSocialNetworkEventArgs> Successful;

    public event Action<SocialConnectResponseErrorEventArgs> Failed;

    public event Action<SocialNetworkErrorEventArgs> ErrorOccurred;

    public void StartFlow()
    {
        if (this.currentState != FlowState.NotStarted)
        {
            Logger.LogWarning("The current state of flow must be NotStarted.", "SOCIAL");
            return;
        }

        // The subscription and the move to Started both come before the inner flow starts, so a
        // synchronous sign-in result is accepted.
        this.Subscribe();
        this.currentState = FlowState.Started;
        this.socialNetworkAccessFlow.StartFlow();
    }

    private void Subscribe()
    {
        this.socialNetworkAccessFlow.Successful += this.SocialNetworkAccessFlow_Successful;
        this.socialNetworkAccessFlow.Failed += this.SocialNetworkAccessFlow_Failed;
    }

    private void Unsubscribe()
    {
        this.socialNetworkAccessFlow.Successful -= this.SocialNetworkAccessFlow_Successful;
        this.socialNetworkAccessFlow.Failed -= this.SocialNetworkAccessFlow_Failed;
    }

    private void HandleFlowError(SocialNetworkErrorEventArgs e)
    {
        this.currentState = FlowState.FinishedWithError;

        this.Unsubscribe();
        this.OnErrorOccurred(e);
    }

    private void Connect(SocialNetworkAccessData data)
    {
        // The cast requires a ConnectSocialNetworkOperation. Any other type throws
        // InvalidCastException before the request is sent.
        var operation = (ConnectSocialNetworkOperation)this.authorizationComponent.ConnectToSocialNetwork(data);
        operation.Succeeded += this.ConnectOperation_Succeeded;
        operation.Failed += this.ConnectOperation_Failed;

        operation.Send();
    }

    private void SocialNetworkAccessFlow_Successful(SocialNetworkLoginSuccessfulEventArgs e)
    {
        if (this.currentState != FlowState.Started)
        {
            Logger.LogWarning(
                string.Format(
                    "You are trying to execute SocialNetworkAccessFlow Successful handler. But currentState is {0}. Expected State {1}",
                    this.currentState,
                    FlowState.Started),
                "SOCIAL");
            return;
        }

        // The connect callbacks check for AccessReceived, so a connect result that arrives in any
        // other state is ignored with a warning.
        this.currentState = FlowState.AccessReceived;

        this.Connect(e.AccessData);
    }

    /// <summary>
    /// Sign-in errors are handled whatever the current state, and they end the flow with
    /// FinishedWithError.
    /// </summary>
    private void SocialNetworkAccessFlow_Failed(SocialNetworkErrorEventArgs e)
    {
        this.HandleFlowError(e);
    }

    private void ConnectOperation_Succeeded(ConnectSocialNetworkEventArgs e)
    {
        if (this.currentState != FlowState.AccessReceived)
        {
            Logger.LogWarning(
                string.Format(
                    "You are trying to execute ConnectSucceeded handler. But currentState is {0}. Expected State {1}",
                    this.currentState,
                    FlowState.AccessReceived),
                "SOCIAL");
            return;
        }

        this.currentState = FlowState.Finished;

        // The inner access flow has already removed its own manager handlers on success. This call
        // removes this flow's handlers from that inner flow.
        this.Unsubscribe();
        this.OnSuccessful(e);
    }

    private void ConnectOperation_Failed(SocialConnectResponseErrorEventArgs e)
    {
        if (this.currentState != FlowState.AccessReceived)
        {
            Logger.LogWarning(
                string.Format(
                    "You are trying to execute ConnectFailed handler. But currentState is {0}. Expected State {1}",
                    this.currentState,
                    FlowState.AccessReceived),
                "SOCIAL");
            return;
        }

        // Both success and failure of the connect request end in Finished. Only a sign-in error
        // leads to FinishedWithError.
        this.currentState = FlowState.Finished;

        this.Unsubscribe();
        this.OnFailed(e);
    }

    private void OnSuccessful(ConnectSocialNetworkEventArgs args)
    {
        var handler = this.Successful;
        if (handler != null)
        {
            handler(args);
        }
    }

    private void OnFailed(SocialConnectResponseErrorEventArgs e)
    {
        var handler = this.Failed;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnErrorOccurred(SocialNetworkErrorEventArgs e)
    {
        var handler = this.ErrorOccurred;
        if (handler != null)
        {
            handler(e);
        }
    }

    private enum FlowState
    {
        NotStarted,
        Started,
        AccessReceived,
        Finished,
        FinishedWithError
    }
}
