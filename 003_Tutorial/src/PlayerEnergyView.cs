/*
 * Shows the player's energy as an animated "current/max" progress bar and a countdown to the next
 * refill. SetEnergy first picks an animation length from how far the amount moved since the
 * previous call, then sets up the timer, then the bar. SetupProgressBar overwrites
 * previousEnergyValue, so the duration must be computed before it runs.
 */
using UnityEngine;


public sealed class PlayerEnergyView : MonoBehaviour
{
    private const float PROGRESS_BAR_MAX_UPDATE_DURATION = 0.8f;
    private const float PROGRESS_BAR_MIN_UPDATE_DURATION = 0.3f;

    [Tooltip("Progress bar visualizing the progress of reaching the amount of energy its maximal value.")]
    [SerializeField]
    public UIAnimatedProgressbar energyProgress;

    [Tooltip("Script responsible for visualization of countdown to the refilling of energy.")]
    [SerializeField]
    private TimerView timerView;

    /// <summary>
    /// Amount shown by the previous SetEnergy call. It starts at 0, so the first animated call
    /// measures the change from zero.
    /// </summary>
    private int previousEnergyValue;


    public void SetEnergy(IPlayerEnergy playerEnergy, bool animate)
    {
        // Without animation the duration is 0, but previousEnergyValue is still updated for the
        // next call.
        var duration = animate ? GetEnergyUpdateDuration(playerEnergy.Amount, playerEnergy.MaxAmount) : 0;

        SetRefillTimer(playerEnergy.IncreaseTimer, playerEnergy.IncreaseAmount);
        SetupProgressBar(playerEnergy, duration);
    }


    private void SetupProgressBar(IPlayerEnergy playerEnergy, float animationDuration)
    {
        var mask = GetEnergyProgressMask(playerEnergy.MaxAmount);
        previousEnergyValue = playerEnergy.Amount;

        energyProgress.SetTextMask(mask);
        energyProgress.SetValueAnimated(playerEnergy.Amount, playerEnergy.MaxAmount, animationDuration);
    }

    private void SetRefillTimer(ITimer timer, int refillAmount)
    {
        var mask = GetTimerMask(refillAmount);
        var timerDrawInfo = new TimerDrawInfo(timer, TimeSpanStringFormat.ShortCoupleTimeComponent, mask);
        timerView.Show(timerDrawInfo);
    }

    private float GetEnergyUpdateDuration(int amount, int maxAmount)
    {
        var numberOfIncreasedFeeds = Mathf.Abs(amount - previousEnergyValue);
        // Example: with a max of 10, a previous value of 3 and a current value of 5, the result is
        // 0.8 * 2/10 = 0.16, which is clamped up to 0.3. A change of the full 10 gives 0.8. A
        // change of zero returns 0, so the bar jumps.
        var updateDuration = PROGRESS_BAR_MAX_UPDATE_DURATION * ((float)numberOfIncreasedFeeds / maxAmount);

        return numberOfIncreasedFeeds > 0
            ? Mathf.Clamp(updateDuration, PROGRESS_BAR_MIN_UPDATE_DURATION, PROGRESS_BAR_MAX_UPDATE_DURATION)
            : 0;
    }

    private string GetEnergyProgressMask(int maxEnergyAmount)
    {
        // For a max of 20 this gives "{0}/20", a format mask whose placeholder the progress bar
        // fills in.
        return "{0}/" + maxEnergyAmount;
    }

    private string GetTimerMask(int refillAmount)
    {
        var refillAmountText = GetRefillAmountText(refillAmount);
        var refillEnergyText = Loc.GetTranslation("Player", "PlayerEnergyRefillTimer");

        return refillAmountText + refillEnergyText;
    }

    private static string GetRefillAmountText(int refillAmount)
    {
        // The amount is wrapped in NGUI color tags, and the trailing space keeps it apart from the
        // localized text that follows.
        return "[ffe13cff]+" + refillAmount + "[ffffff] ";
    }
}
