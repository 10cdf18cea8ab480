/// <summary>
/// Shows a player soldier's stats and rating and keeps them live. ShowView subscribes to the stats'
/// Changed event and, through a cast to SoldierStats, to StatsBonusChanged. Both events redraw
/// through UpdateView with its default duration, and Reset removes both handlers.
/// </summary>
public sealed class PlayerSoldierStatsPresenter : SoldierStatsPresenter
{
    private PlayerSoldier soldier;

    public PlayerSoldierStatsPresenter(SoldierStatsView soldierStatsView) :
        base(soldierStatsView)
    {
    }

    public override void ShowView(ISoldier soldier)
    {
        base.ShowView(soldier);
        SetSoldier((PlayerSoldier)soldier);
    }

    public void Reset()
    {
        ResetSoldier();
    }

    private void SetSoldier(PlayerSoldier soldier)
    {
        this.soldier = soldier;
        soldier.Stats.Changed += Stats_Changed;
        ((SoldierStats)soldier.Stats).StatsBonusChanged += Stats_Changed;
    }

    private void ResetSoldier()
    {
        if (soldier != null)
        {
            soldier.Stats.Changed -= Stats_Changed;
            ((SoldierStats)soldier.Stats).StatsBonusChanged -=Stats_Changed;
            soldier = null;
        }
    }

    private void Stats_Changed()
    { 
        UpdateView(soldier.Stats, soldier.Rating);
    }
}
