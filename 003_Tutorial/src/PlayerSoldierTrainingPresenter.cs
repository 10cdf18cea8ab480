/// <summary>
/// Shows the training panel for a player soldier, built from its progress, its class and the
/// training badge inventory. The panel is rebuilt each time the progress reports a rank upgrade.
/// Reset unsubscribes, resets the soldier's progress and resets the view.
/// </summary>
public sealed class PlayerSoldierTrainingPresenter
{
    private readonly SoldierTrainingView view;
    private readonly IInventoryReadAccess<TrainingBadge> badgesInventory;

    private PlayerSoldier soldier;

    public PlayerSoldierTrainingPresenter(
        SoldierTrainingView view,
        IInventoryReadAccess<TrainingBadge> badgesInventory)
    {
        this.view = view;
        this.badgesInventory = badgesInventory;
    }

    public void ShowView(PlayerSoldier soldier)
    {
        SetSoldierProgress(soldier);
        ShowTrainingView(soldier);
    }

    public void Reset()
    {
        ResetSoldier();
        view.ResetView();
    }

    private void ShowTrainingView(PlayerSoldier soldier)
    {
        var trainingProcessInfo =
            new SoldierTrainingProcess(soldier.Progress, soldier.Passport.Class, badgesInventory);

        view.Show(trainingProcessInfo);
    }

    private void SetSoldierProgress(PlayerSoldier soldier)
    {
        this.soldier = soldier;

        soldier.Progress.RankUpgraded += SoldierProgress_RankUpgraded;
    }

    private void ResetSoldier()
    {
        if (soldier != null)
        {
            soldier.Progress.RankUpgraded -= SoldierProgress_RankUpgraded;
            // Reset is also called on the soldier's own progress object here, not only on the
            // view.
            soldier.Progress.Reset();
            soldier = null;
        }
    }
   
    private void SoldierProgress_RankUpgraded()
    {
        ShowTrainingView(soldier);
    }
}
