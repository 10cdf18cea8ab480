/*
 * Asks a SocialNetworkManager to sign the user in, then reports the access data once through
 * Successful, or an error through Failed. It listens to the manager's events only for the length
 * of one attempt and unsubscribes on either outcome. Once it finishes, a manager shared with other
 * flows no longer calls this instance.
 */
using System;

public class SocialNetworkAccessFlow
{
    private readonly SocialNetworkManager socialNetworkManager;

    private FlowState currentState;

    public SocialNetworkAccessFlow(SocialNetworkManager socialNetworkManager)
    {
        this.socialNetworkManager = socialNetworkManager;
        this.currentState = FlowState.NotStarted;
    }

    public event Action<SocialNetworkLoginSuccessfulEventArgs> Successful;

    public event Action<SocialNetworkErrorEventArgs> Failed;

    /// <summary>
    /// Set only when a login succeeds while the state is Started. It stays null in every other
    /// case.
    /// </summary>
    public SocialNetworkAccessData AccessData { get; private set; }

    public void StartFlow()
    {
        if (this.currentState != FlowState.NotStarted)
        {
            Logger.LogWarning("The current state of flow must be NotStarted.", "SOCIAL");
            return;
        }

        // Both the subscription and the move to Started happen before LogIn. A manager that
        // answers synchronously therefore still reaches a handler that accepts the result.
        this.Subscribe();
        this.currentState = FlowState.Started;

        this.socialNetworkManager.LogIn();
    }

    private void Subscribe()
    {
        this.socialNetworkManager.LoginSucceed += this.SocialNetworkManager_LoginSucceed;
        this.socialNetworkManager.ErrorOccurred += this.SocialNetworkManager_ErrorOccurred;
    }

    private void Unsubscribe()
    {
        this.socialNetworkManager.LoginSucceed -= this.SocialNetworkManager_LoginSucceed;
        this.socialNetworkManager.ErrorOccurred -= this.SocialNetworkManager_ErrorOccurred;
    }

    /// <summary>
    /// Errors are handled in any state. Unsubscribing here also means no later success from the
    /// manager reaches this flow.
    /// </summary>
    private void HandleFlowError(SocialNetworkErrorEventArgs e)
    {
        this.currentState = FlowState.FinishedWithError;

        this.Unsubscribe();
        this.OnFailed(e);
    }

    private void SocialNetworkManager_LoginSucceed(SocialNetworkAccessData accessData)
    {
        if (this.currentState != FlowState.Started)
        {
            Logger.LogWarning(
                string.Format(
                    "You are trying to execute Access Data Received handler. But currentState is {0}. Expected State {1}",
                    this.currentState,
                    FlowState.Started),
                "SOCIAL");
            return;
        }

        // AccessData is stored before subscribers are called, so a handler can read it from this
        // property as well as from the event arguments.
        this.AccessData = accessData;
        this.currentState = FlowState.Finished;

        this.Unsubscribe();
        this.OnSuccessful(new SocialNetworkLoginSuccessfulEventArgs(this.AccessData));
    }

    private void SocialNetworkManager_ErrorOccurred(SocialNetworkErrorEventArgs e)
    {
        this.HandleFlowError(e);
    }

    private void OnSuccessful(SocialNetworkLoginSuccessfulEventArgs args)
    {
        var handler = this.Successful;
        if (handler != null)
        {
            handler(args);
        }
    }

    private void OnFailed(SocialNetworkErrorEventArgs args)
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
        Finished = 5,
        FinishedWithError
    }
}
