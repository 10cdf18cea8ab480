/*
 * Plays an air strike on a target soldier and finishes when the strike reports it is done. The
 * strike and its damage are built from the damage log in the constructor. Execute runs the base
 * step, subscribes, and then launches the strike.
 */
using Dranera.Troopers.Common.Simulation;

public sealed class AirStrikeAction : ActiveBattleAction
{
    private readonly AirStrike airStrike;

    public AirStrikeAction(SoldierIdentity actorIdentity, int soldierActionPoints, Grid grid, ActionName actionName, DamageLog damageLog, SoldierIdentity targetSoldierId)
        : base(actorIdentity, soldierActionPoints, grid, actionName)
    {
        var damage = new AttackDamage(damageLog);

        airStrike = new AirStrike(actorIdentity, targetSoldierId, grid, damage);
    }

    public override void Execute()
    {
        base.Execute();

        airStrike.Finished += AirStrike_Finished;
        airStrike.Launch();
    }

    private void AirStrike_Finished()
    {
        // Unsubscribed so the handler runs only once.
        airStrike.Finished -= AirStrike_Finished;
        OnFinished();
    }
}
