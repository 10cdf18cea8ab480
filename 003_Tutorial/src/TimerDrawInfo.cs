/*
 * Builds the countdown text for a timer and throttles how often that text needs redrawing. A view
 * polls IsTextChanged. Once the current interval has elapsed, it resets the clock and picks the
 * next interval from the remaining time and the time format, so fast redraws happen only near the
 * end. TimerText formats the clamped remaining time into a mask, or returns a fixed text once time
 * is up if one was given.
 */
using System;
using UnityEngine;

public class TimerDrawInfo : ITimerDrawInfo
{
    /// <summary>
    /// Redraw delays in seconds, drawn at random within each range: 0.3 to 0.4 when frequent
    /// updates are needed, 20 to 21 otherwise. The minute threshold sets when single-component
    /// formats switch to the fast range.
    /// </summary>
    private const float TIMER_UPDATE_DELAY_WHEN_SECONDS_LEFT_MAX = 0.4f;
    private const float TIMER_UPDATE_DELAY_WHEN_SECONDS_LEFT_MIN = 0.3f;
    private const float TIMER_UPDATE_DELAY_WHEN_MINUTES_LEFT_MIN = 20f;
    private const float TIMER_UPDATE_DELAY_WHEN_MINUTES_LEFT_MAX = 21f;
    private const float MINUTES_LEFT_TO_INCREASE_FREQUENCY = 2f;

    /// <summary>
    /// The default mask inserts the formatted time with nothing around it.
    /// </summary>
    private const string DEFAULT_COUNTDOWN_FORMAT = "{0}";

    private readonly ITimer timer;
    private readonly string timerTextMask;
    private readonly string zeroTimerText;

    private float textUpdateSecondsInterval;
    private DateTime lastDateTextChanged;

    public TimerDrawInfo(ITimer timer, TimeSpanStringFormat timeFormat)
        : this(timer, timeFormat, DEFAULT_COUNTDOWN_FORMAT, null)
    {
    }

    public TimerDrawInfo(ITimer timer, TimeSpanStringFormat timeFormat, string timerTextMask, string zeroTimerText = null)
    {
        AssertUtils.NotNull(timer, "Timer");
        this.timer = timer;
        this.timerTextMask = timerTextMask;
        this.zeroTimerText = zeroTimerText;

        TimeFormat = timeFormat;
        // MinValue with a zero interval makes the first IsTextChanged call return true, so the
        // text is drawn at once.
        lastDateTextChanged = DateTime.MinValue;
        textUpdateSecondsInterval = 0f;
    }

    public bool IsTextChanged
    {
        get
        {
            // The getter has side effects: each true result restarts the clock, so two callers
            // polling the same instance would split the updates between them.
            if ((DateTime.Now - lastDateTextChanged).TotalSeconds >= textUpdateSecondsInterval)
            {
                lastDateTextChanged = DateTime.Now;
                textUpdateSecondsInterval = GetTextUpdateSecondsInterval();

                return true;
            }

            return false;
        }
    }

    public virtual string TimerText
    {
        get
        {
            var timeLeft = GetClampedTime();

            // Without a zero text, an expired timer still formats zero through the mask; with one,
            // that text replaces the mask entirely.
            if (timeLeft > TimeSpan.Zero || zeroTimerText == null)
            {
                string time = timeLeft.ToFormattedString(TimeFormat);
                return string.Format(timerTextMask, time);
            }

            return zeroTimerText;
        }
    }

    public TimeSpan TimerRemainingTime
    {
        get { return timer.RemainingTime; }
    }

    protected TimeSpanStringFormat TimeFormat
    {
        get;
        private set;
    }

    protected virtual float GetTextUpdateSecondsInterval()
    {
        // Exactly zero remaining returns float.MaxValue, which stops any further refresh for this
        // instance.
        if (timer.RemainingTime == TimeSpan.Zero)
        {
            return float.MaxValue;
        }

        if (IsNeedFrequentUpdate(timer.RemainingTime))
        {
            return UnityEngine.Random.Range(TIMER_UPDATE_DELAY_WHEN_SECONDS_LEFT_MIN, TIMER_UPDATE_DELAY_WHEN_SECONDS_LEFT_MAX);
        }

        return UnityEngine.Random.Range(TIMER_UPDATE_DELAY_WHEN_MINUTES_LEFT_MIN, TIMER_UPDATE_DELAY_WHEN_MINUTES_LEFT_MAX);
    }

    private bool IsNeedFrequentUpdate(TimeSpan timeLeft)
    {
        switch (TimeFormat)
        {
            case TimeSpanStringFormat.ShortSingleTimeComponent:
            case TimeSpanStringFormat.LongSingleTimeComponent:
                // Single-component formats refresh often at 2 minutes or less, and about every 20
                // to 21 seconds above that.
                return timeLeft.TotalMinutes <= MINUTES_LEFT_TO_INCREASE_FREQUENCY;
            // Two-component formats switch to the fast range at 62 minutes or less. Example: 61
            // minutes left gives about 0.3 to 0.4 s; 90 minutes gives about 20 to 21 s.
            case TimeSpanStringFormat.ShortCoupleTimeComponent:
                return timeLeft.TotalMinutes <= (MINUTES_LEFT_TO_INCREASE_FREQUENCY + 60);
            // Any other format always refreshes at the fast rate.
            default:
                return true;
        }
    }

    private TimeSpan GetClampedTime()
    {
        var timeLeft = timer.RemainingTime;

        // Negative remaining time is reported as zero, so the text never shows a negative
        // duration.
        if (timeLeft <= TimeSpan.Zero)
        {
            return TimeSpan.Zero;
        }

        return timeLeft;
    }
}
