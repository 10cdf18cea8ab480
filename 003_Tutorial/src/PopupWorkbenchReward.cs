/*
 * Reveals a workbench reward through an animated view and applies the reward when the popup starts
 * hiding.
 */
using System;
using Dranera.Unity;
using UnityEngine;

public sealed class PopupWorkbenchReward : Popup
{
	[SerializeField] private RewardView rewardView;
	[SerializeField] private UIEventButton skipViewButton;
	[SerializeField] private UITransition collectLabel;
	[SerializeField] private UIScrollView scrollView;

	private ApplicableReward reward;

	protected override void Awake()
	{
		base.Awake();
		skipViewButton.Click += SkipViewButton_Click;
		rewardView.Shown += RewardView_Shown;
	}

	public void Setup(ApplicableReward reward, Action onClose)
	{
		this.reward = reward;
		// The collect hint starts hidden and appears only when the reward view reports that it has
		// finished showing.
		collectLabel.Hide(isInstant: true);

		SetOnAfterCloseCallback(onClose);
	}

	protected override void OnStartShow()
	{
		base.OnStartShow();

		var visualizableReward = new VisualizableReward(reward.Value);
		rewardView.Setup(visualizableReward);
		// Content that fits is centred, and longer content is pinned left so it scrolls from its
		// start.
		scrollView.contentPivot = scrollView.IsFitList() ? UIWidget.Pivot.Center : UIWidget.Pivot.Left;
		scrollView.ResetPosition();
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
		}
	}

	private void RewardView_Shown(object sender, EventArgs e)
	{
		collectLabel.Show();
	}

	private void SkipViewButton_Click()
	{
		// For a non-empty reward, the first press completes a running reveal; a press after that,
		// or any press for an empty reward, closes the popup.
		if (!reward.Value.IsEmpty() && !rewardView.IsShown)
		{
			rewardView.FinishShowAnimation();
		}
		else
		{
			Hide();
		}
	}
}
