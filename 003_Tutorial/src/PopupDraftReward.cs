using System;
using UnityEngine;

/// <summary>
/// Shows what the recruitment's duplicate soldiers earned; the first tap skips the animation and
/// the next tap closes. The reward is applied as the popup closes.
/// </summary>
public sealed class PopupDraftReward : Popup
{
    [SerializeField] private RewardView rewardView;
    [SerializeField] private UIEventButton skipViewButton;

    private ApplicableReward reward;

    protected override void Awake()
    {
        base.Awake();
        skipViewButton.Click += SkipViewButton_Click;
    }

    public void Setup(ApplicableReward reward)
    {
        AssertUtils.NotNull(reward, "reward");

        this.reward = reward;
    }

    protected override void OnStartShow()
    {
        base.OnStartShow();

        rewardView.Setup(new VisualizableReward(reward.Value));
    }

    protected override void OnFinishShow()
    {
        rewardView.Show();
    }

    protected override void OnStartHide()
    {
        if (reward != null)
        {
            reward.Apply();
            reward = null;
        }
    }

    private void SkipViewButton_Click()
    {
        if (reward != null && !rewardView.IsShown)
        {
            rewardView.FinishShowAnimation();
        }
        else
        {
            Hide();
        }
    }
}
