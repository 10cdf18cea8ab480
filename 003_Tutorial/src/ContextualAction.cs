using System.Collections;
using Dranera.Unity;

/// <summary>
/// Represents the action which execution time is bounded by the current context.
/// </summary>
public abstract class ContextualAction : ExecutingAction
{
    /// <summary>
    /// Coroutine running this action. It is null when nothing is running or after a break.
    /// </summary>
    CoroutineExecution coroutineExecution;

    protected ContextualAction()
    {
    }

    // Template methods

    protected sealed override void OnBreak()
    {
        if (coroutineExecution != null)
        {
            // Breaking stops the coroutine, so InvokeNext is never reached for a waiting action.
            coroutineExecution.Stop();
            coroutineExecution = null;
        }
    }

    protected void ExecuteInContext(IEnumerator action)
    {
        coroutineExecution = CoroutineUtils.StartCoroutine(action);
    }

}
