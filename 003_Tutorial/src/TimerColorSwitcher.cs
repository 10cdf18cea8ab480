/*
 * Recolors a timer label each frame from the remaining time: red at or below a threshold, white
 * above it. It uses the same flip logic as the background switcher and applies a color only when
 * the state changes.
 */
using UnityEngine;

public sealed class TimerColorSwitcher : MonoBehaviour
{
    [Tooltip("Timer the background depends on.")]
    [SerializeField]
    private TimerView timer;

    [Tooltip("Label representing a value of the timer.")]
    [SerializeField]
    private UILabel timerLabel;

    [Tooltip("Time span should remain for timer to finish countdown for color to be switched.")]
    [SerializeField]
    private UnityTimeSpan timeRemainToSwitch = UnityTimeSpan.Zero;

    private bool isLittleTimeRemainingColor;

    private void Awake()
    {
        // Starts red, so the first frame with more time left than the threshold turns the label
        // white.
        SetupTimerColor(true);
    }

    private void Update()
    {
        if (IsNeedSwitchColor())
        {
            SetupTimerColor(!isLittleTimeRemainingColor);
        }
    }

    private void SetupTimerColor(bool isLittleTimeRemaining)
    {
        isLittleTimeRemainingColor = isLittleTimeRemaining;
        Color32 resultColor = isLittleTimeRemainingColor ? Constants.Colors.RED : Constants.Colors.WHITE;
        timerLabel.color = resultColor;
    }

    private bool IsNeedSwitchColor()
    {
        var remainingTime = timer.RemainingTime;

        // With the default zero threshold, the label is red only at zero or less remaining, which
        // includes while the timer is not ticking.
        return !isLittleTimeRemainingColor && remainingTime <= timeRemainToSwitch
            || isLittleTimeRemainingColor && remainingTime > timeRemainToSwitch;
    }
}
