/// <summary>
/// Drives the rank-up panel for a player soldier's progress. ShowView keeps the progress,
/// subscribes to its level and rank upgrades and shows the rank-up info unless the soldier is
/// already at max rank; Reset removes those subscriptions. Confirming in the view upgrades the rank
/// only when the rank progress allows it. The resulting rank event then either refreshes the panel
/// or, at max rank, moves the main view to the equipment tab and disables the rank-up tab.
/// </summary>
public sealed class PlayerSoldierRankUpPresenter
{
    private readonly SoldierRankUpView view;
    private readonly PlayerSoldierPreviewMainView mainView;

    private PlayerSoldierProgress soldierProgress;

    public PlayerSoldierRankUpPresenter(SoldierRankUpView view, PlayerSoldierPreviewMainView mainView)
    {
        this.view = view;
        this.mainView = mainView;

        // Subscribed once in the constructor; View_RankUpConfirmed relies on ShowView having set
        // soldierProgress.
        view.RankUpConfirmed += View_RankUpConfirmed;
        view.RequiredMedalsLacked += View_RequiredMedalsLacked;
    }

    public void ShowView(PlayerSoldierProgress progress)
    {
        SetSoldierProgress(progress);
        ShowSoldierRankUpProcessView(progress);
    }

    public void Reset()
    {
        ResetSoldierProgress();
    }

    private void ShowSoldierRankUpProcessView(PlayerSoldierProgress progress)
    {
        // At max rank nothing is shown, and the view keeps whatever it last displayed.
        if (!progress.IsMaxRank)
        {
            var soldierRankUpInfo = new SoldierRankUpVisualizationInfo(progress);

            view.Show(soldierRankUpInfo);
        }
    }

    private void SetSoldierProgress(PlayerSoldierProgress progress)
    {
        soldierProgress = progress;

        soldierProgress.LevelUpgraded += SoldierProgress_LevelUpgraded;
        soldierProgress.RankUpgraded += SoldierProgress_RankUpgraded;
    }

    private void ResetSoldierProgress()
    {
        if (soldierProgress != null)
        {
            soldierProgress.LevelUpgraded -= SoldierProgress_LevelUpgraded;
            soldierProgress.RankUpgraded -= SoldierProgress_RankUpgraded;
            soldierProgress = null;
        }
    }

    private void View_RequiredMedalsLacked()
    {
        view.ShowRequiredMedalsLackedHint();
    }

    private void View_RankUpConfirmed()
    {
        if (soldierProgress.RankProgress.CanUpgradeRank())
        {
            soldierProgress.RankProgress.UpgradeRank();
        }
    }

    private void SoldierProgress_LevelUpgraded()
    {
        ShowSoldierRankUpProcessView(soldierProgress);
    }

    private void SoldierProgress_RankUpgraded()
    {
        if (soldierProgress.IsMaxRank)
        {
            // The equipment tab is selected first, so rank-up is disabled while another tab is
            // current.
            mainView.ShowTab(PlayerSoldierPreviewMainView.RightSideTab.Equipment);
            mainView.SetTabEnabled(PlayerSoldierPreviewMainView.RightSideTab.RankUp, false);
        }
        else
        {
            ShowSoldierRankUpProcessView(soldierProgress);
        }
    }
}
