/*
 * Tracks normalized progress of a timed process between two bounds in either direction. A Start
 * method stores the bounds, easing and duration, then each EvaluateNext call advances Progress by
 * elapsed time over Duration and returns the eased progress. From and To swap with the direction,
 * and Reverse mirrors the progress so the process can turn around midway. The class never
 * interpolates T itself; callers combine From, To and the returned eased value.
 */
using System;

/// <summary>
/// Provides a process with linear time between a specified lower and upper bounds.
/// </summary>
/// <typeparam name="T">Type of the process bounds.</typeparam>
public sealed class IterativeProcess<T>
{
    private Func<float, float> easing;
    private T lowerBound;
    private T upperBound;

    #region Properties

    public bool IsRunning { get; private set; }

    public float Duration { get; private set; }

    public float Progress { get; private set; }

    public bool IsFinished
    {
        get { return Progress >= 1f; }
    }

    public bool IsForward { get; private set; }

    public T From
    {
        get { return IsForward ? lowerBound : upperBound; }
    }

    public T To
    {
        get { return IsForward ? upperBound : lowerBound; }
    }

    #endregion

    public void StartForward(T lowerBound, T upperBound, float duration, Func<float, float> easing)
    {
        IsForward = true;
        Start(lowerBound, upperBound, duration, easing);
    }

    public void StartBackward(T lowerBound, T upperBound, float duration, Func<float, float> easing)
    {
        IsForward = false;
        Start(lowerBound, upperBound, duration, easing);
    }

    public void SetDuration(float duration)
    {
        Duration = duration;
    }

    public void Reverse()
    {
        // Mirroring keeps the point reached between the bounds under linear easing: forward
        // progress 0.3 becomes backward progress 0.7.
        Progress = Clapm01(1f - Progress);
        IsForward = !IsForward;
    }

    public void Stop()
    {
        IsRunning = false;
    }

    public float EvaluateNext(float nextTimeInterval)
    {
        if (IsRunning)
        {
            // A zero or negative duration jumps straight to 1; otherwise Duration 2 and an
            // interval of 0.5 add 0.25, clamped at 1. When not running the method returns 0, not
            // an eased value.
            Progress = Clapm01(Duration > 0f ? Progress + nextTimeInterval / Duration : 1f);
            return easing(Progress);
        }
        return 0f;
    }

    private void Start(T lowerBound, T upperBound, float duration, Func<float, float> easing)
    {
        IsRunning = true;
        this.lowerBound = lowerBound;
        this.upperBound = upperBound;
        this.easing = easing;
        Progress = 0f;
        SetDuration(duration);
    }

    private float Clapm01(float value)
    {
        if (value > 1f)
        {
            return 1f;
        }
        if (value < 0f)
        {
            return 0f;
        }
        return value;
    }
}
