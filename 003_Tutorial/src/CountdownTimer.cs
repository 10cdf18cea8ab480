using System;

/// <summary>
/// Counts a simple timer down as a runnable. With a sync delay it becomes ready to complete only
/// that long after the timer's end, giving the server time to pass the same point.
/// </summary>
public sealed class CountdownTimer : Runnable, ITimer
{
    private readonly SimpleTimer timer;
    private readonly TimeSpan syncDelay;

    public CountdownTimer(SimpleTimer timer)
        : this(timer, TimeSpan.Zero)
    {
    }

    public CountdownTimer(SimpleTimer timer, TimeSpan syncDelay)
    {
        AssertUtils.NotNull(timer, "timer");
        this.timer = timer;
        this.syncDelay = syncDelay;
    }

    public override TimeSpan RemainingTime
    {
        get { return timer.RemainingTime; }
    }

    public override float Progress
    {
        get { return timer.Progress; }
    }

    protected override bool IsStarted
    {
        get { return timer.IsStarted; }
    }

    protected override bool IsFinished
    {
        get { return timer.RemainingTime <= TimeSpan.Zero && timer.OverdueTime >= syncDelay; }
    }
}
