/*
 * Popup that shows an arena reward through an ArenaRewardPresenter created in Awake. A setup
 * method stores the reward, arena, reward type and close callback. Starting to show fills the
 * view, finishing the show starts its animation, and starting to hide cleans it up.
 */
using System;
using UnityEngine;
using Dranera.Troopers.Common;

public sealed class PopupArenaReward : Popup
{
	[SerializeField]
	private ArenaRewardView view;

	private ArenaRewardPresenter presenter;

	private ApplicableReward reward;
	private ArenaRewardView.ViewRewardType viewRewardType;
	private IArena arena;

	protected override void Awake()
	{
		base.Awake();

		presenter = new ArenaRewardPresenter(view);
		presenter.ViewWantToClose += Presenter_ViewWantToClose;
	}

	/// <summary>
	/// One of the two setup methods must run before showing, since OnStartShow passes the stored
	/// arena on to the presenter.
	/// </summary>
	public void SetupMilestoneReward(ApplicableReward reward, IArena arena, Action onClose)
	{
		this.reward = reward;
		this.arena = arena;

		this.viewRewardType = ArenaRewardView.ViewRewardType.Milestone;

		this.SetOnAfterCloseCallback(onClose);
	}

	public void SetupRankReward(ApplicableReward reward, IArena arena, Action onClose)
	{
		this.reward = reward;
		this.arena = arena;

		this.viewRewardType = ArenaRewardView.ViewRewardType.Rank;

		this.SetOnAfterCloseCallback(onClose);
	}

	protected override void OnStartShow()
	{
		this.presenter.SetupView(reward, viewRewardType, arena);
	}

	protected override void OnFinishShow()
	{
		this.presenter.ShowView();
	}

	protected override void OnStartHide()
	{
		base.OnStartHide();

		this.presenter.HideView();
	}

	private void Presenter_ViewWantToClose()
	{
		// A close request from the view only hides the popup; the callback given at setup runs
		// after the popup closes.
		Hide();
	}
}
