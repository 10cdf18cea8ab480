using System;

/// <summary>
/// A span of time that starts at StartTime and lasts Duration, read on a time source (the server's
/// clock unless told otherwise). A timer that was never started has no time left.
/// </summary>
public sealed class SimpleTimer : ITimer
{
    private readonly ITimeProvider timeProvider;

    public SimpleTimer()
        : this(new ServerTimeProvider())
    {
    }

    public SimpleTimer(ITimeProvider timeProvider)
    {
        AssertUtils.NotNull(timeProvider, "timeProvider");
        this.timeProvider = timeProvider;
    }

    public SimpleTimer(ITimeProvider timeProvider, DateTime startTime, TimeSpan duration)
        : this(timeProvider)
    {
        if (startTime != default(DateTime))
        {
            Start(startTime, duration);
        }
    }

    public bool IsStarted { get; private set; }

    /// <summary>
    /// The UTC time when the timer started.
    /// </summary>
    public DateTime StartTime { get; private set; }

    public TimeSpan Duration { get; private set; }

    /// <summary>
    /// The time left, never below zero.
    /// </summary>
    public TimeSpan RemainingTime
    {
        get
        {
            if (!IsStarted)
            {
                return TimeSpan.Zero;
            }

            TimeSpan remainingTime = StartTime + Duration - timeProvider.UtcNow;
            return remainingTime > TimeSpan.Zero ? remainingTime : TimeSpan.Zero;
        }
    }

    /// <summary>
    /// The time since the timer's end, zero while it runs.
    /// </summary>
    public TimeSpan OverdueTime
    {
        get
        {
            if (!IsStarted)
            {
                return TimeSpan.Zero;
            }

            TimeSpan overdueTime = timeProvider.UtcNow - (StartTime + Duration);
            return overdueTime > TimeSpan.Zero ? overdueTime : TimeSpan.Zero;
        }
    }

    /// <summary>
    /// The part of the duration that has passed, from 0 to 1.
    /// </summary>
    public float Progress
    {
        get
        {
            if (!IsStarted)
            {
                return 0f;
            }
            if (Duration <= TimeSpan.Zero)
            {
                return 1f;
            }

            double passed = (Duration - RemainingTime).TotalSeconds / Duration.TotalSeconds;
            return (float)Math.Max(0d, Math.Min(1d, passed));
        }
    }

    /// <summary>
    /// Starts the timer now for the given duration.
    /// </summary>
    public void Start(TimeSpan duration)
    {
        Start(timeProvider.UtcNow, duration);
    }

    private void Start(DateTime startTime, TimeSpan duration)
    {
        StartTime = startTime.Kind == DateTimeKind.Local ? startTime.ToUniversalTime() : startTime;
        Duration = duration;
        IsStarted = true;
    }
}
