/*
 * Asks the battle to recalculate the maximum normalized soldier action points and finishes within
 * the same Execute call. IsQuick always reports true.
 */
using Dranera.Troopers.Common.Simulation;

public class RefillActionPointsFinishedAction : BattleAction
{
    private readonly Battle battle;

    public RefillActionPointsFinishedAction(Grid grid, Battle battle, ActionName actionName)
        : base(grid, actionName)
    {
        this.battle = battle;
    }

    public override bool IsQuick
    {
        get { return true; }
    }

    public override void Execute()
    {
        battle.CalculateMaxNormalizedSoldierActionPoints();
        OnFinished();
    }
}
