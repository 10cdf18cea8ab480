/*
 * Popup wrapper for LeaderboardsPopupPresenter: Setup starts a leaderboard request, and when
 * hiding finishes the presenter hides its view and detaches its handlers.
 */
using UnityEngine;
using Dranera.Troopers.Common;

public class PopupLeaderboards : Popup
{
	[SerializeField]
	private LeaderboardsListView view;

	private LeaderboardsPopupPresenter presenter;

	protected override void Awake()
	{
		base.Awake();

		// The presenter exists only after Awake, so Setup must come later.
		presenter = new LeaderboardsPopupPresenter(view);
	}

	public void Setup(ArenaLeaderboardProvider leaderboardProvider)
	{
		this.presenter.Present(leaderboardProvider);
	}

	protected override void OnFinishHide()
	{
		base.OnFinishHide();

		this.presenter.HideView();
	}
}
