/*
 * Runs a batch of executables and raises ExecutionFinished once the last of them reports Finished.
 * StartExecution first hooks a shared counter onto every item's Finished event. It then executes
 * quick items, or a lone item, at once, and starts each other item through a coroutine after a
 * short random delay. The isExecutionInProgress flag refuses a second batch until the counter
 * reaches the collection's count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class ActionsAsynchronousExecution : LazySingleton<ActionsAsynchronousExecution>
{
    private bool isExecutionInProgress;

    public event Action ExecutionFinished;

    public void StartExecution(ICollection<IExecutable> executables)
    {
        // A new batch is refused until every item of the current batch has finished.
        if (isExecutionInProgress)
        {
            throw new InvalidOperationException("Asynchronous execution of another bunch of actions is currently in progress.");
        }

        isExecutionInProgress = true;
        // Handlers are attached before anything runs, because a quick item can finish inside its
        // own Execute and would otherwise go uncounted.
        AddEventHandlers(executables);

        foreach (IExecutable executable in executables)
        {
            // Example: with three items of which one is quick, the quick one runs now and the
            // other two run after their delays.
            if (executables.Count == 1 || executable.IsQuick)
            {
                executable.Execute();
            }
            else
            {
                StartCoroutine(AsyncExecutionCoroutine(executable));
            }
        }
    }

    private IEnumerator AsyncExecutionCoroutine(IExecutable executable)
    {
        // Each deferred item waits a random 0 to 0.3 seconds, so their starts are staggered.
        float delay = UnityEngine.Random.Range(0f, 0.3f);
        yield return new WaitForSeconds(delay);

        executable.Execute();
    }

    private void AddEventHandlers(ICollection<IExecutable> executables)
    {
        // One counter per batch, captured by all the handlers created below.
        int executedActionsCount = 0;

        foreach (IExecutable executable in executables)
        {
            executable.Finished += () =>
            {
                executedActionsCount++;
                if (executables.Count == executedActionsCount)
                {
                    // Cleared before the event is raised, so a subscriber may start the next batch
                    // from its handler.
                    isExecutionInProgress = false;
                    OnExecutionFinished();
                }
            };
        }
    }

    private void OnExecutionFinished()
    {
        if (ExecutionFinished != null)
            ExecutionFinished();
    }
}
