/*
 * Groups executables under an index and runs them as a single executable through the shared
 * ActionsAsynchronousExecution instance. Execute subscribes to that instance's ExecutionFinished
 * and then starts the whole list. When the batch ends, the set unsubscribes and raises its own
 * Finished. The set counts as quick only if every child is quick, and its debug text is rebuilt
 * from the children each time it is read.
 */
using System;
using System.Collections.Generic;
using System.Text;

public sealed class ActionsSet : IExecutable
{
    private readonly List<IExecutable> actions;
    private string debugInfo;

    public event Action Finished;

    public ActionsSet(int index)
    {
        Index = index;
        actions = new List<IExecutable>();
    }

    public int Index { get; private set; }

    public bool IsQuick
    {
        get
        {
            // An empty set counts as quick, because the loop never returns false.
            for (int i = 0; i < actions.Count; i++)
            {
                IExecutable action = actions[i];
                if (!action.IsQuick)
                {
                    return false;
                }
            }

            return true;
        }
    }

    private static ActionsAsynchronousExecution AsyncExecution
    {
        get { return ActionsAsynchronousExecution.Instance; }
    }

    public string DebugInfo
    {
        get
        {
            // Rebuilt on every read, so a value assigned through the setter lasts only until the
            // next get.
            UpdateDebugInfo();
            return debugInfo;
        }
        set 
        {
            debugInfo = value;
        }
    }

    public void Execute()
    {
        Logger.Log(string.Format("Execute actions set {0} with {1} actions", Index, actions.Count), "ASYNCHRONOUS_BATTLE");

        // Subscribed before starting, because quick children can end the batch synchronously
        // inside StartExecution.
        AsyncExecution.ExecutionFinished += AsyncExecution_ExecutionFinished;
        AsyncExecution.StartExecution(actions);
    }

    public void AddExecutable(IExecutable executable)
    {
        actions.Add(executable);
    }

    private void UpdateDebugInfo()
    {
        var builder = new StringBuilder();
        // Example: two children give "ActionsCount == 2" followed by the lines "#1 - ..." and "#2
        // - ...".
        builder.Append("ActionsCount == " + actions.Count + "\n");

        int i = 1;
        foreach (IExecutable action in actions)
        {
            builder.Append(string.Format("#{0} - {1} \n", i, action.DebugInfo));
            i++;
        }

        debugInfo = builder.ToString();
    }

    private void AsyncExecution_ExecutionFinished()
    {
        // Removed at once because the event belongs to the shared instance and would otherwise
        // fire again for later batches.
        AsyncExecution.ExecutionFinished -= AsyncExecution_ExecutionFinished;
        OnFinished();
    }

    private void OnFinished()
    {
        if (Finished != null)
            Finished();
    }
}
