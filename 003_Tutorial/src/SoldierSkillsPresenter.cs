/// <summary>
/// Shows a soldier's skills together with its stats, without animation. The protected overload lets
/// subclasses redraw with animation.
/// </summary>
public class SoldierSkillsPresenter
{
    private readonly SoldierSkillsView soldierSkillsView;
    private PlayerSoldier soldier;

    public SoldierSkillsPresenter(SoldierSkillsView soldierSkillsView)
    {
        this.soldierSkillsView = soldierSkillsView;
    }

    public virtual void ShowView(ISoldier soldier)
    {
        ShowView(soldier.Skills, soldier.Stats, false);
    }

    protected void ShowView(ISoldierSkills skills, ISoldierStats stats, bool animate)
    {
        soldierSkillsView.Show(skills, stats, animate);
    }
}
