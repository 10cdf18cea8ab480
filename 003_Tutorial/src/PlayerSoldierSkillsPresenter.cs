/// <summary>
/// Shows a player soldier's skills and redraws them, animated, whenever the soldier's rank or level
/// is upgraded. ShowView subscribes one shared handler to both events, and Reset removes it.
/// </summary>
public sealed class PlayerSoldierSkillsPresenter : SoldierSkillsPresenter
{
    private PlayerSoldier soldier;

    public PlayerSoldierSkillsPresenter(SoldierSkillsView soldierSkillsView) : 
        base(soldierSkillsView)
    {
    }

    /// <summary>
    /// This overload hides the base virtual ShowView(ISoldier) instead of overriding it. A call
    /// made with an ISoldier-typed argument therefore runs only the base display, without the
    /// subscriptions.
    /// </summary>
    public void ShowView(PlayerSoldier soldier)
    {
        base.ShowView(soldier);
        SetSoldier(soldier);
    }

    public void Reset()
    {
        ResetSoldier();
    }

    private void SetSoldier(PlayerSoldier soldier)
    {
        this.soldier = soldier;
        soldier.RankUpgraded += Soldier_ProgressUpgraded;
        soldier.LevelUpgraded += Soldier_ProgressUpgraded;
    }

    private void ResetSoldier()
    {
        if (soldier != null)
        {
            soldier.RankUpgraded -= Soldier_ProgressUpgraded;
            soldier.LevelUpgraded -= Soldier_ProgressUpgraded;
            soldier = null;
        }
    }

    private void Soldier_ProgressUpgraded(PlayerSoldier soldier)
    {
        ShowView(soldier.Skills, soldier.Stats, true);
    }
}
