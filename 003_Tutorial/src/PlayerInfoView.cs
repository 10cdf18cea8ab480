/*
 * Shows the player's name, level, experience bar and best-soldier avatar. SetPlayerStats writes
 * the level label, then sets up the bar. At max level the bar is fixed at 1 of 1 with no
 * animation. Otherwise the animation length scales with the experience gained since the last call,
 * which is kept in previousExperienceValue.
 */
using System;
using Dranera.Troopers.Common;
using UnityEngine;


public sealed class PlayerInfoView : MonoBehaviour
{
    private const float PROGRESS_BAR_MAX_UPDATE_DURATION = 0.8f;
    private const float PROGRESS_BAR_MIN_UPDATE_DURATION = 0.3f;

    [Tooltip("Object responsible for visualizing of an avatar of soldier.")]
    [SerializeField]
    private UITrooperCard bestSoldierAvatar;

    [Tooltip("Object responsible for visualizing of progress of player's experience to get to the next level.")]
    [SerializeField]
    private UIAnimatedProgressbar playerExperienceProgress;

    [Tooltip("Object responsible for visualizing of player's name.")]
    [SerializeField]
    private UILabel playerNameLabel;

    [Tooltip("Object responsible for visualizing of player's level.")]
    [SerializeField]
    private UILabel playerLevelLabel;

    /// <summary>
    /// Experience shown by the previous SetupProgressBar call, starting at 0.
    /// </summary>
    private int previousExperienceValue;


    public void SetPlayerName(string playerName)
    {
        playerNameLabel.text = playerName;
    }

    public void SetPlayerStats(IPlayerStats playerStats, bool animate)
    {
        // The level is shown one higher than stored, so a stats Level of 0 is displayed as 1.
        playerLevelLabel.text = PlayerLocUtils.GetLocalizedLevel(playerStats.Level + 1);

        SetupProgressBar(playerStats, animate);
    }

    public void SetBestSoldierAvatar(SoldierSignature soldierSignature, bool animate)
    {
        bestSoldierAvatar.Show(soldierSignature, animate);
    }


    private void SetupProgressBar(IPlayerStats playerStats, bool animate)
    {
        // At max level, 1 of 1 fills the bar whatever the experience values are.
        var currentValue = playerStats.IsMaxLevel ? 1 : playerStats.ExperienceInLevel;
        var maximumValue = playerStats.IsMaxLevel ? 1 : playerStats.MaxExperienceInLevel;
        var duration = animate && !playerStats.IsMaxLevel ? GetExperienceUpdateDuration(currentValue, maximumValue) : 0;

        previousExperienceValue = currentValue;

        playerExperienceProgress.SetValueAnimated(currentValue, maximumValue, duration);
    }

    private float GetExperienceUpdateDuration(int amount, int maxAmount)
    {
        // Example: with a max of 100, a previous value of 20 and a current value of 70, the result
        // is 0.8 * 0.5 = 0.4. There is no zero check here, so a zero or negative change (such as a
        // previous value of 90 and a current value of 10 after a level-up) is clamped and still
        // animates for 0.3.
        var updateDuration = PROGRESS_BAR_MAX_UPDATE_DURATION * ((float)(amount - previousExperienceValue) / maxAmount);

        return Mathf.Clamp(updateDuration, PROGRESS_BAR_MIN_UPDATE_DURATION, PROGRESS_BAR_MAX_UPDATE_DURATION);
    }
}
