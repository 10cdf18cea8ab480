using System;
using Dranera.Troopers.Unity.Scheduler;

/// <summary>
/// A timed process that the scheduler completes once it is ready; completing it raises
/// ProcessCompleted once.
/// </summary>
public abstract class Runnable : IRunnable
{
    private bool isCompleted;

    public event Action<Runnable> ProcessCompleted;

    public abstract TimeSpan RemainingTime { get; }

    public abstract float Progress { get; }

    /// <summary>
    /// Whether the process has started and is not completed yet.
    /// </summary>
    public bool IsInProgress
    {
        get { return IsStarted && !isCompleted; }
    }

    public bool ReadyToComplete
    {
        get { return IsInProgress && IsFinished; }
    }

    protected abstract bool IsStarted { get; }

    /// <summary>
    /// Whether the process's time is over.
    /// </summary>
    protected abstract bool IsFinished { get; }

    public void Complete()
    {
        if (!IsInProgress)
        {
            return;
        }

        isCompleted = true;
        Action<Runnable> handler = ProcessCompleted;
        if (handler != null)
        {
            handler(this);
        }
    }
}
