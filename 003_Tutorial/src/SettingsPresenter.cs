/*
 * Fills the settings view with the player's name and first social connection when activated. When
 * deactivated, it saves audio settings and clears the view. On view clicks it opens the
 * leaderboards or achievements screen if the matching controller allows it.
 */
using System.Linq;



public sealed class SettingsPresenter
{
    private SettingsView view;

    public SettingsPresenter(SettingsView view)
    {
        this.view = view;

        this.view.AchievementsButtonClicked += View_AchievementsButtonClicked;
        this.view.LeaderboardButtonClicked += View_LeaderboardButtonClicked;
    }

    public void Activate()
    {
        // FirstOrDefault yields null when there are no social connections, and the social view
        // then hides its social items.
        SocialConnection connection = GameContext.Game.Player.SocialConnections.FirstOrDefault();
        PlayerName playerName = GameContext.Game.Player.Identity.PlayerName;

        view.Setup(playerName, connection);
    }

    public void Deactivate()
    {
        // Saving on deactivation persists toggle changes made while the popup was open.
        PersistentGenericSingleton<AudioController>.Instance.SaveSettings();

        view.Clear();
    }

    private void View_LeaderboardButtonClicked()
    {
        LeaderboardsController controller = GameContext.Game.LeaderboardsController;

        // Without the CanShow check, the click does nothing.
        if (controller.CanShowLeaderboardsScreen)
        {
            controller.ShowLeaderboardsScreen();
        }
    }

    private void View_AchievementsButtonClicked()
    {
        AchievementsController controller = GameContext.Game.AchievementsController;

        if (controller.CanShowAchievementsScreen)
        {
            controller.ShowAchievementsScreen();
        }
    }
}
