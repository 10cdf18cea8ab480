/*
 * Base presenter that shows a soldier's rank and progress. ShowView draws the rank without
 * animation, then draws the progress with the soldier's rarity. The protected helpers let
 * subclasses redraw either view, choose rank animation or forward experience-change data to the
 * progress view.
 */
using Dranera.Troopers.Common;

public class SoldierProgressPresenter
{
    private readonly SoldierRankView soldierRankView;
    private readonly PersonSoldierProgressView soldierProgressView;

    public SoldierProgressPresenter(PersonSoldierProgressView soldierProgressView, SoldierRankView soldierRankView)
    {
        this.soldierProgressView = soldierProgressView;
        this.soldierRankView = soldierRankView;
    }

    /// <summary>
    /// Virtual so a subclass can add its own subscriptions after these two calls.
    /// </summary>
    public virtual void ShowView(ISoldier soldier)
    {
        ShowRankView(soldier.Progress.Rank, false);
        ShowProgressView(soldier.Progress, soldier.Passport.Rarity);
    }

    protected void ShowRankView(SoldierRank rank, bool animate)
    {
        soldierRankView.Show(rank, animate);
    }

    protected void ShowProgressView(ISoldierProgress soldierProgress, Rarity soldierRarity)
    {
        soldierProgressView.Show(soldierProgress, soldierRarity);
    }

    protected void ChangeExperienceProgressIncreaseAmount(SoldierExperienceChangeData experienceChangeData)
    {
        soldierProgressView.ChangeExperienceIncreaseAmount(experienceChangeData);
    }
}
