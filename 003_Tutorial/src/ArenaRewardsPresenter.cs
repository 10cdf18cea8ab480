/*
 * Connects the arena rewards tab control to its two pages: the milestones view on tab 0 and the
 * ranking view on tab 1. Setup fills both views, and each page switch shows the view for the
 * selected tab. Show opens on the milestones page.
 */
using System.Collections.Generic;

public class ArenaRewardsPresenter
{
    private readonly ArenaRankingRewardView rankingView;
    private readonly ArenaMilestoneRewardView milestoneView;
    private readonly UITabControl tabControl;

    public ArenaRewardsPresenter(ArenaRankingRewardView rankingView, ArenaMilestoneRewardView milestoneView, UITabControl tabControl)
    {
        this.rankingView = rankingView;
        this.milestoneView = milestoneView;
        this.tabControl = tabControl;
        // Subscribed once for the presenter's lifetime and never removed.
        tabControl.PageSwitched += TabControl_PageSwitched;
    }

    public void Setup(IList<ScoreMilestone> scoreMilestones, IPlayerArenaRank arenaRank)
    {
        milestoneView.Setup(scoreMilestones);
        rankingView.Setup(arenaRank);
    }

    public void Show()
    {
        ShowMilestonesTab();
        // The milestones view is shown directly on the line above, and tab 0 is then selected
        // through the non-switching call.
        tabControl.SelectPageWithoutSwitching(0);
    }

    private void TabControl_PageSwitched(TabPageSwitchedEventArgs args)
    {
        // Only tab indices 0 and 1 are handled. Any other index does nothing.
        if (args.CurrentTab == 0)
        {
            ShowMilestonesTab();
        }
        if (args.CurrentTab == 1)
        {
            ShowRankingsTab();
        }
    }

    private void ShowMilestonesTab()
    {
        milestoneView.Show();
    }

    private void ShowRankingsTab()
    {
        rankingView.Show();
    }
}
