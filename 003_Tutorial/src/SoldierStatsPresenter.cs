/// <summary>
/// Shows a soldier's stats and rating. ShowView sets them on the view outright, while the protected
/// UpdateView lets subclasses update them with normFxDuration, which defaults to 1.
/// </summary>
public class SoldierStatsPresenter
{
    private readonly SoldierStatsView soldierStatsView;

    public SoldierStatsPresenter(SoldierStatsView soldierStatsView)
    {
        this.soldierStatsView = soldierStatsView;
    }

    public virtual void ShowView(ISoldier soldier)
    {
        ShowView(soldier.Stats, soldier.Rating);
    }

    protected void ShowView(ISoldierStats stats, int soldierRating)
    {
        soldierStatsView.SetStats(stats, soldierRating);
    }

    protected void UpdateView(ISoldierStats stats, int soldierRating, float normFxDuration = 1f)
    {
        soldierStatsView.UpdateStats(stats, soldierRating, normFxDuration);
    }
}
