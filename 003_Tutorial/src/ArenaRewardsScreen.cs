/*
 * Arena rewards menu screen. It builds the presenter in Awake from serialized views and sends the
 * arena's milestones and player rank to it. When shown, it shows the presenter, and its back
 * button returns to the previous menu screen.
 */
using UnityEngine;

public class ArenaRewardsScreen : MenuScreen
{
    [SerializeField]
    private ArenaRankingRewardView rankingView;

    [SerializeField]
    private ArenaMilestoneRewardView milestoneView;

    [SerializeField]
    private UITabControl tabControl;

    [SerializeField]
    private UIEventButton backButton;

    private ArenaRewardsPresenter presenter;

    protected override void Awake()
    {
        base.Awake();
        presenter = new ArenaRewardsPresenter(rankingView, milestoneView, tabControl);
        backButton.Click += BackButton_Click;
    }

    /// <summary>
    /// Relies on Awake having created the presenter, so it must be called after this component has
    /// awoken.
    /// </summary>
    public void Setup(IArena arena)
    {
        presenter.Setup(arena.ScoreMilestonesProvider.Milestones, arena.PlayerRank);
    }

    public override void Show()
    {
        base.Show();
        presenter.Show();
    }

    private void BackButton_Click()
    {
        MenuScreensController.Back();
    }
}
