/*
 * Fills one milestone row of the arena rewards list. Setup sets the caption and IsCurrent, then
 * puts the row into one of three states (current, completed or upcoming) by toggling the claimed
 * label, points label and progress bar. It then hands the reward to the base view and repositions.
 * The current state is checked first, so a milestone flagged both current and completed shows as
 * current.
 */
using UnityEngine;

public class ArenaMilestoneRewardItemView : ArenaRewardItemView {
    [SerializeField] UILabel captionLabel;
    [SerializeField] UILabel claimedLabel;
    [SerializeField] UILabel pointsLabel;
    [SerializeField] UIProgressBar milestoneProgress;
    [SerializeField] UILabel milestoneProgressValue;

    public override bool IsCurrent { get; protected set; }

    public void Setup(ScoreMilestone milestone, int itemIndex) {
        captionLabel.text = ArenaLocUtils.GetArenaMilestoneItemName(milestone.ArenaConfigurationId, itemIndex);
        IsCurrent = milestone.IsCurrent;

        if (milestone.IsCurrent) {
            SetupCurrentMilestone(milestone.PlayerScore, milestone.MilestoneScore);
        } else if (milestone.IsCompleted) {
            SetupCompletedMilestone();
        } else {
            SetupNextMilestone(milestone.MilestoneScore);
        }

        SetupReward(milestone.Reward);
        // Repositioning runs last, after every label and the reward have been set.
        RepositionContent();
    }

    void SetupCompletedMilestone() {
        claimedLabel.gameObject.SetActive(true);
        pointsLabel.gameObject.SetActive(false);
        milestoneProgress.gameObject.SetActive(false);
    }

    void SetupCurrentMilestone(int currentScore, int totalScore) {
        claimedLabel.gameObject.SetActive(false);
        pointsLabel.gameObject.SetActive(false);
        milestoneProgress.gameObject.SetActive(true);
        // The float cast avoids integer division; for example, 30 of 120 gives 0.25 rather than 0.
        milestoneProgress.value = (float)currentScore / totalScore;
        // Reads as score over target, for example "30/120".
        milestoneProgressValue.text = string.Format("{0}/{1}", currentScore, totalScore);
    }

    void SetupNextMilestone(int milestoneScore) {
        claimedLabel.gameObject.SetActive(false);
        pointsLabel.gameObject.SetActive(true);
        milestoneProgress.gameObject.SetActive(false);
        // An upcoming milestone shows only the score it needs, with no progress bar.
        pointsLabel.text = milestoneScore.ToString();
    }
}
