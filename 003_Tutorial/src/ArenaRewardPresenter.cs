/*
 * Connects an ArenaRewardView to its owner. The constructor subscribes to the view's close and
 * ranks events. SetupView stores the arena and fills the view. A close request from the view is
 * raised again as ViewWantToClose, and a ranks click opens the arena leaderboard popup. SetupView
 * must run before a ranks click can be handled, because ShowLeaderboard reads the arena it stores.
 */
using System;
using UnityEngine;
using Dranera.Troopers.Common;

public sealed class ArenaRewardPresenter
{
	[SerializeField]
	private ArenaRewardView view;

	private IArena arena;

	public ArenaRewardPresenter(ArenaRewardView view)
	{
		this.view = view;
		this.view.WantToClose += View_WantToClose;
		this.view.RanksButtonClicked += View_RanksButtonClicked;
	}

	public event Action ViewWantToClose;

	public void SetupView(ApplicableReward reward, ArenaRewardView.ViewRewardType viewRewardType, IArena arena)
	{
		this.arena = arena;

		if(viewRewardType == ArenaRewardView.ViewRewardType.Rank)
		{
			arena.LeaderboardProvider.ForceUpdateLeaderboard();
		}

		view.Setup(reward, viewRewardType, arena.ArenaConfigurationId);
	}

	public void ShowView()
	{
		this.view.Show();
	}

	public void HideView()
	{
		this.view.Hide();
	}

	private void ShowLeaderboard()
	{
		PopupManager.ShowArenaLeaderboard(arena.LeaderboardProvider);
	}

	private void View_WantToClose()
	{
		this.OnViewWantToClose();
	}

	private void View_RanksButtonClicked()
	{
		ShowLeaderboard();
	}

	private void OnViewWantToClose()
	{
		// The handler is copied to a local before the null check, so a subscriber removed in
		// between cannot cause a null call.
		var handler = ViewWantToClose;
		if (handler != null)
		{
			handler();
		}
	}
}
