/*
 * Applies each buff impact in a list to its soldier, looked up among the alive soldiers, and then
 * finishes at once. Because it is marked quick, it runs synchronously inside a batch.
 */
using Dranera.Troopers.Common.Simulation;

public sealed class ApplyBuffAction : BattleAction
{
    private readonly SoldierBuffStatImpactList impacts;

    public ApplyBuffAction(Grid grid, ActionName actionName, SoldierBuffStatImpactList impacts)
        : base(grid, actionName)
    {
        this.impacts = impacts;
    }

    public override bool IsQuick
    {
        get { return true; }
    }

    public override void Execute()
    {
        foreach (SoldierBuffStatImpact impact in impacts)
        {
            // Looked up by identity among alive soldiers; every impact's soldier is expected to be
            // alive.
            BattleSoldierView soldier = Grid.GetAliveSoldier(impact.SoldierIdentity);
            soldier.ApplyBuff(impact.BuffStatImpact);
        }

        OnFinished();
    }
}
