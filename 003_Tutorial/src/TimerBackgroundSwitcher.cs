/*
 * Swaps a timer's background sprite between a red picture and a black picture as the timer's
 * remaining time crosses a configured threshold. The check runs every frame. A flag remembers
 * which picture is set, so the sprite is reassigned only when the state flips.
 */
using UnityEngine;

public sealed class TimerBackgroundSwitcher : MonoBehaviour
{
    private const string LITTLE_TIME_REMAINING_BACKGROUND = "timer_red";
    private const string LOT_TIME_REMAINING_BACKGROUND = "timer_black";

    [Tooltip("Timer the background depends on.")]
    [SerializeField]
    private TimerView timer;

    [Tooltip("Sprite representing the dynamic background of the timer.")]
    [SerializeField]
    private UISprite timerBackground;

    [Tooltip("Time span should remain for timer to finish countdown for background to be switched.")]
    [SerializeField]
    private UnityTimeSpan timeRemainToSwitch = UnityTimeSpan.Zero;

    private bool isLittleTimeRemainingBackground;

    private void Awake()
    {
        // Starts in the red, little-time state. If more time than the threshold remains, the first
        // Update switches to black.
        SetupTimerBackground(true);
    }

    private void Update()
    {
        if (IsNeedSwitchBackground())
        {
            SetupTimerBackground(!isLittleTimeRemainingBackground);
        }
    }

    private void SetupTimerBackground(bool isLittleTimeRemaining)
    {
        isLittleTimeRemainingBackground = isLittleTimeRemaining;

        string spriteName = isLittleTimeRemainingBackground ? LITTLE_TIME_REMAINING_BACKGROUND : LOT_TIME_REMAINING_BACKGROUND;
        timerBackground.TrySetSpritePicture(spriteName, true);
    }

    private bool IsNeedSwitchBackground()
    {
        var remainingTime = timer.RemainingTime;

        // True only when the flag disagrees with the time. Example with a 30 s threshold: black
        // set and 29 s left switches to red; red set and 45 s left switches back. Exactly the
        // threshold counts as little time. A timer that is not ticking reports zero and so shows
        // red.
        return !isLittleTimeRemainingBackground && remainingTime <= timeRemainToSwitch
            || isLittleTimeRemainingBackground && remainingTime > timeRemainToSwitch;
    }
}
