/*
 * Shared base for composite attacks that looks up the actor and victim soldier views on the grid
 * from their identities. It also keeps the damage log, the weapon and attack type, and the actor's
 * action points for subclasses to use when they build their subactions.
 */
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// Describes complicated actions which contain other actions.
/// </summary>
public abstract class SoldierAttackCompositeAction : CompositeBattleAction
{
    protected SoldierAttackCompositeAction(SoldierIdentity actorIdentity, int actorActionPoints, Grid grid, SoldierIdentity targetSoldierIdentity, DamageLog damageLog, ActionName actionName, WeaponName weapon, WeaponAttackType attackType)
        : base(grid, actionName)
    {
        // Only the target identity and damage log are null-checked; the actor identity is passed
        // to grid.GetAliveSoldier without a check.
        AssertUtils.NotNull(targetSoldierIdentity, "targetSoldierIdentity");
        AssertUtils.NotNull(damageLog, "damage");

        DamageLog = damageLog;
        Victim = grid.GetAliveSoldier(targetSoldierIdentity);
        Actor = grid.GetAliveSoldier(actorIdentity);
        WeaponAttackInfo = new WeaponAttackInfo(weapon, attackType);
        ActorActionPoints = actorActionPoints;
    }

    public WeaponAttackInfo WeaponAttackInfo { get; private set; }

    /// <summary>
    /// ActorId and VictimId read Identity from the stored views, so they throw if either view
    /// lookup returned null.
    /// </summary>
    public SoldierIdentity ActorId { get { return Actor.Identity; } }

    public SoldierIdentity VictimId { get { return Victim.Identity; } }

    protected BattleSoldierView Actor { get; private set; }

    protected BattleSoldierView Victim { get; private set; }

    protected DamageLog DamageLog { get; private set; }

    protected int ActorActionPoints { get; private set; }
}
