/*
 * Base class for a countdown display; subclasses render the text through SetTimeText. Show wraps a
 * timer in a TimerDrawInfo, or takes one directly, writes the first text, and starts ticking only
 * if time remains. Update redraws whenever the draw info says the text is due and finishes the
 * countdown once the remaining time reaches zero. Finishing hides the view if isHideOnFinish is
 * set and then raises CountdownFinished. Subclasses react through OnShow and through OnHide, which
 * receives the reason for hiding.
 */
using System;
using UnityEngine;

public abstract class TimerView : MonoBehaviour
{
    public event Action CountdownFinished;

    public TimeSpan RemainingTime
    {
        get
        {
            // Reports zero whenever the view is not ticking, whatever the underlying timer says.
            if (isTimerTicking)
            {
                return timerDrawInfo.TimerRemainingTime;
            }

            return TimeSpan.Zero;
        }
    }

    [Tooltip("Value indicating whether the timer should be hidden, when countdown is finished.")]
    [SerializeField]
    private bool isHideOnFinish = true;

    private bool isTimerTicking;

    private ITimerDrawInfo timerDrawInfo;

    protected abstract void SetTimeText(string timeText);

    private void Update()
    {
        if (isTimerTicking && timerDrawInfo.IsTextChanged)
        {
            SetTimeText(timerDrawInfo.TimerText);
            // The end check runs only on frames where the text is due, so the finish is caught on
            // the first redraw at or after zero.
            if (timerDrawInfo.TimerRemainingTime <= TimeSpan.Zero)
            {
                FinishCountdown(HideCondition.CountdownFinished);
            }
        }
    }

    public void Show(ITimer timer, TimeSpanStringFormat timeFormat)
    {
        Show(new TimerDrawInfo(timer, timeFormat));
    }

    public void Show(ITimerDrawInfo timerDrawInfo)
    {
        AssertUtils.NotNull(timerDrawInfo, "timerDrawInfo");
        isTimerTicking = TryStartCountdown(timerDrawInfo);
        if (isTimerTicking)
        {
            OnShow();
        }
        else
        {
            // When time has already run out at Show, a view that stays visible on finish still
            // gets OnShow. Otherwise OnShow is skipped and OnHide gets NotStarted.
            // CountdownFinished fires in both cases.
            if (!isHideOnFinish)
            {
                OnShow();
            }

            FinishCountdown(HideCondition.NotStarted);
        }
    }

    /// <summary>
    /// A forced hide stops ticking but does not raise CountdownFinished.
    /// </summary>
    public void Hide(bool animate = false)
    {
        Hide(animate ? HideCondition.ForceFinihsedAnimated : HideCondition.ForceFinihsed);
    }

    protected virtual void OnShow()
    {
    }

    protected virtual void OnHide(HideCondition hideCondition)
    {
    }

    private bool TryStartCountdown(ITimerDrawInfo timerDrawInfo)
    {
        this.timerDrawInfo = timerDrawInfo;
        // The text is written before the remaining time is checked, so even an expired timer shows
        // its zero text.
        SetTimeText(timerDrawInfo.TimerText);
        return timerDrawInfo.TimerRemainingTime > TimeSpan.Zero;
    }

    private void FinishCountdown(HideCondition hideCondition)
    {
        if (isHideOnFinish)
        {
            Hide(hideCondition);
        }

        OnCountdownFinished();
    }

    private void Hide(HideCondition hideCondition)
    {
        // Dropping the draw info and the ticking flag stops Update from polling and makes
        // RemainingTime report zero.
        timerDrawInfo = null;
        isTimerTicking = false;
        OnHide(hideCondition);
    }

    private void OnCountdownFinished()
    {
        var handler = CountdownFinished;
        if (handler != null)
        {
            handler();
        }
    }

    /// <summary>
    /// Passed to OnHide so subclasses can tell a finished countdown, a forced hide (animated or
    /// not) and a timer that never started apart.
    /// </summary>
    protected enum HideCondition
    {
        CountdownFinished = 1,
        ForceFinihsed = 2,
        ForceFinihsedAnimated = 3,
        NotStarted = 4
    }
}
