/// <summary>
/// Extends the base progress display for a player's own soldier. After the base class shows the
/// rank and progress, ShowView stores the soldier and subscribes to its rank and level upgrades and
/// to its training experience-increase changes. Upgrades redraw the progress and rank views, and
/// experience changes pass their data on to the progress view. Reset drops those subscriptions.
/// </summary>
public sealed class PlayerSoldierProgressPresenter : SoldierProgressPresenter
{
    private PlayerSoldier soldier;

    public PlayerSoldierProgressPresenter(PersonSoldierProgressView soldierProgressView, SoldierRankView soldierRankView) :
        base(soldierProgressView, soldierRankView)
    {
    }

    public override void ShowView(ISoldier soldier)
    {
        base.ShowView(soldier);
        // The cast throws InvalidCastException for any other ISoldier, so only player soldiers may
        // be passed here.
        SetSoldier((PlayerSoldier)soldier);
    }

    public void Reset()
    {
        ResetSoldier();
    }

    private void SetSoldier(PlayerSoldier soldier)
    {
        this.soldier = soldier;

        soldier.RankUpgraded += Soldier_RankUpgraded;
        soldier.LevelUpgraded += Soldier_LevelUpgraded;

        soldier.Progress.Training.ExperienceIncreaseAmountChanged += ExperienceProgress_ExperienceIncreaseAmountChanged;
    }

    private void ResetSoldier()
    {
        if (soldier != null)
        {
            soldier.RankUpgraded -= Soldier_RankUpgraded;
            soldier.LevelUpgraded -= Soldier_LevelUpgraded;

            soldier.Progress.Training.ExperienceIncreaseAmountChanged -= ExperienceProgress_ExperienceIncreaseAmountChanged;
            soldier = null;
        }
    }

    private void Soldier_RankUpgraded(PlayerSoldier soldier)
    {
        ShowProgressView(soldier.Progress, soldier.Passport.Rarity);
        // Rank upgrades show the rank view animated, whereas level upgrades redraw it without
        // animation.
        ShowRankView(soldier.Progress.Rank, true);
    }

    private void Soldier_LevelUpgraded(PlayerSoldier soldier)
    {
        ShowProgressView(soldier.Progress, soldier.Passport.Rarity);
        ShowRankView(soldier.Progress.Rank, false);
    }

    private void ExperienceProgress_ExperienceIncreaseAmountChanged(SoldierExperienceIncreaseAmountChangedEventArgs e)
    {
        ChangeExperienceProgressIncreaseAmount(e.ExperienceChangeData);
    }
}
