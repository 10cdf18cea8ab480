/*
 * Plays a fatal melee attack. Execute runs the base step, hooks Attacking and AnimationFinished on
 * the actor's animated soldier, and calls FatalAttack with the weapon info. On Attacking, a Hit is
 * built from the shot damages and weapon info and applied at the position of the soldier passed to
 * the handler. The action finishes when the animation ends.
 */
using Dranera.Troopers.Common.Simulation;
using System.Collections.Generic;

public sealed class MeleeFatalAttackAction : ActiveBattleAction
{
    private readonly BattleSoldierView victim;
    private readonly IList<ShotDamage> damage;
    private readonly BattleSoldierView actor;
    private readonly WeaponAttackInfo weaponAttackInfo;

    public MeleeFatalAttackAction(SoldierIdentity actorIdentity, int actorActionPoints, Grid grid, ActionName actionName, BattleSoldierView victim,
                                  DamageLog damageLog, WeaponName weaponName, WeaponAttackType attackType)
        : base(actorIdentity, actorActionPoints, grid, actionName)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");

        actor = grid.GetAliveSoldier(actorIdentity);
        AssertUtils.NotNull(actor, "Actor");

        this.victim = victim;
        damage = new AttackDamage(damageLog).ShotDamages;

        weaponAttackInfo = new WeaponAttackInfo(weaponName, attackType);
    }

    public override void Execute()
    {
        base.Execute();

        Logger.Log(string.Format("Execute FATAL ATTACK ACTION, parameter - {0}; Actor - {1}, VIctim - {2}", weaponAttackInfo.WeaponName, actor.Identity, victim.Identity), "ACTIONS_EXECUTION");
        
        actor.AnimatedSoldier.Attacking += Actor_Attacking;
        actor.AnimatedSoldier.AnimationFinished += Actor_AnimationFinished;

        actor.AnimatedSoldier.FatalAttack(weaponAttackInfo);
    }

    private void Actor_AnimationFinished(FightingAnimatedSoldier actor)
    {
        // this.actor is the view field; the parameter with the same name is the animated soldier
        // passed with the event.
        this.actor.AnimatedSoldier.AnimationFinished -= Actor_AnimationFinished;
        OnFinished();
    }

    private void Actor_Attacking(FightingAnimatedSoldier actor)
    {
        this.actor.AnimatedSoldier.Attacking -= Actor_Attacking;

        // Built when the strike lands, from the grid, shot damages, weapon info and actor view.
        var hit = new Hit(Grid, HitEffectsManager.Instance, AudioController.Instance, damage, weaponAttackInfo, this.actor);
        // Here actor is the handler parameter, so the hit is applied at the animated soldier's
        // position.
        hit.Apply(actor.transform.position);
    }
}
