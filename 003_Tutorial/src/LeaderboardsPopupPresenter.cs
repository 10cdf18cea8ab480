/*
 * Drives a leaderboard list view from an arena leaderboard provider. Present first hides the view
 * and detaches any earlier provider and click handler, then subscribes to the provider's load
 * event and requests the data. The view is filled and shown only when that event fires. Clicking
 * an entry looks up that player's profile by id and opens a profile popup once the profile
 * arrives.
 */
using System;
using Dranera.Troopers.Common;

public class LeaderboardsPopupPresenter
{
    private readonly LeaderboardsListView view;
    private ArenaLeaderboardProvider leaderboardProvider;

    public LeaderboardsPopupPresenter(LeaderboardsListView view)
    {
        this.view = view;
    }

    public void Present(ArenaLeaderboardProvider leaderboardProvider)
    {
        // Calling HideView first means a second Present call never stacks a second pair of
        // handlers on the view or on an old provider.
        this.HideView();

        this.leaderboardProvider = leaderboardProvider;
        // The handler is attached before the request, so a load event raised during
        // RequestLeaderboard itself is still received.
        this.leaderboardProvider.LeaderboardLoaded += LeaderboardProvider_LeaderboardLoaded;
        this.leaderboardProvider.RequestLeaderboard();
        
        this.view.LeaderboardItemClicked += View_LeaderboardItemClicked;
    }

    public void HideView()
    {
        this.view.Hide();
        this.Clear();
    }

    private void Clear()
    {
        if (leaderboardProvider != null)
        {
            this.leaderboardProvider.LeaderboardLoaded -= LeaderboardProvider_LeaderboardLoaded;
            this.leaderboardProvider = null;
        }

        this.view.LeaderboardItemClicked -= View_LeaderboardItemClicked;
    }

    private void LeaderboardProvider_LeaderboardLoaded(GetArenaLeaderboardEventArgs args)
    {
        this.view.Setup(args.Leaderboard);
        this.view.Show();
    }

    private void View_LeaderboardItemClicked(string playerId)
    {
        Action<PlayerProfile> showPopupAction = (PlayerProfile profile) =>
        {
            PopupManager.ShowPlayerProfile(profile, false);
        };

        GameContext.Game.Player.PlayerProfilesManager.GetPlayerProfile(playerId, showPopupAction);
    }
}
