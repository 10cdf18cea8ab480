/*
 * Plays a melee attack and applies its hit at the moment the animation strikes. Execute runs the
 * base step, hooks Attacking and AnimationFinished, and then starts the primary or secondary
 * animation. On Attacking, the impacts factory builds a melee hit from the shot damages and
 * applies it at the actor's position. The action finishes only when the whole animation ends, not
 * at the hit.
 */
using Dranera.Troopers.Common.Simulation;
using System.Collections.Generic;

public sealed class MeleeAttackAction : ActiveBattleAction
{
    private readonly IList<ShotDamage> damage;
    private readonly BattleSoldierView victim;
    private readonly WeaponAttackType attackType;
    private readonly HitImpactsFactory impactsFactory;

    public MeleeAttackAction(SoldierIdentity actorIdentity, int soldierActionPoints, Grid grid, ActionName actionName, BattleSoldierView victim,
                             DamageLog damage, HitImpactsFactory impactsFactory, WeaponAttackType attackType)
        : base(actorIdentity, soldierActionPoints, grid, actionName)
    {
        this.victim = victim;
        this.attackType = attackType;
        // The damage log is converted once, at construction, into per-shot damages.
        this.damage = new AttackDamage(damage).ShotDamages;
        this.impactsFactory = impactsFactory;
    }

    public override void Execute()
    {
        base.Execute();

        Logger.Log(string.Format("Execute INFIGHTING ATTACK ACTION; Actor - {0}, Victim - {1}", Actor.Identity, victim.Identity), "ACTIONS_EXECUTION");
        Actor.AnimatedSoldier.Attacking += Actor_Attacking;
        // Both hooks are attached before the animation starts.
        Actor.AnimatedSoldier.AnimationFinished += Actor_AttackEnded;

        PlayAttackAnimation();
    }

    private void PlayAttackAnimation()
    {
        switch (attackType)
        {
            case WeaponAttackType.Primary:
                Actor.AnimatedSoldier.StartAttack();
                break;

            case WeaponAttackType.Secondary:
                Actor.AnimatedSoldier.StartSecondaryAttack();
                break;
        }
    }

    private void Actor_AttackEnded(FightingAnimatedSoldier actor)
    {
        // Finishing waits for the full animation, so it comes after the hit.
        actor.AnimationFinished -= Actor_AttackEnded;
        OnFinished();
    }

    private void Actor_Attacking(FightingAnimatedSoldier animatedSoldier)
    {
        Actor.AnimatedSoldier.Attacking -= Actor_Attacking;

        IHitImpact hitImpact = impactsFactory.GetMeleeHitImpact(Actor, damage);
        // Applied at the actor's position, not the victim's.
        hitImpact.Apply(Actor.transform.position);
    }
}
