/*
 * Hosts the mission or campaign reward view. The Setup methods only store the rewards, reward type
 * and close callback. OnStartShow hands them to the presenter, OnFinishShow starts the view's
 * animation, and OnStartHide grants the rewards before hiding the view. The view's close button
 * reaches Hide through the presenter's ViewWantToClose event.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class PopupMissionCampaignReward : Popup
{
	[SerializeField]
	private MissionCampaignRewardView view;
	private MissionCampaignRewardPresenter presenter;

	private IEnumerable<MissionProgressReward> rewards;
	/// <summary>
	/// Stays MissionReward unless SetupCampaignReward is called.
	/// </summary>
	private MissionCampaignRewardView.ViewRewardType viewRewardType = MissionCampaignRewardView.ViewRewardType.MissionReward;

	protected override void Awake()
	{
		base.Awake();

		this.presenter = new MissionCampaignRewardPresenter(this.view);
		this.presenter.ViewWantToClose += Presenter_ViewWantToClose;
	}

	public void SetupMissionReward(IEnumerable<MissionProgressReward> rewards, Action onClose)
	{
		this.rewards = rewards;
		viewRewardType = MissionCampaignRewardView.ViewRewardType.MissionReward;
		
		this.SetOnAfterCloseCallback(onClose);
	}

	public void SetupCampaignReward(IEnumerable<MissionProgressReward> rewards, Action onClose)
	{
		this.rewards = rewards;
		this.viewRewardType = MissionCampaignRewardView.ViewRewardType.CampaignReward;

		this.SetOnAfterCloseCallback(onClose);
	}

	protected override void OnStartShow()
	{
		this.presenter.SetupView(this.rewards, this.viewRewardType);
	}

	protected override void OnFinishShow()
	{
		this.presenter.ShowView();
	}

	protected override void OnStartHide()
	{
		base.OnStartHide();

		// Rewards are applied on every hide, whatever started it, and before the view is cleaned
		// up.
		this.presenter.ApplyRewards();
		this.presenter.HideView();
	}

	private void Presenter_ViewWantToClose()
	{
		this.Hide();
	}
}
