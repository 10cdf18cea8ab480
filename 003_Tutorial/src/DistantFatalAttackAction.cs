/*
 * Plays a fatal ranged attack. The actor turns to the victim, the bullet launcher is loaded with
 * parameters built from the damage log, and the attack animation starts. On Attacking, the bullets
 * are launched. On the launcher's Finished, the first damage item is applied to the victim, the
 * victim loses all effects, and the action finishes. The actor is resolved and asserted alive in
 * the constructor.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common.Simulation;

public sealed class DistantFatalAttackAction : ActiveBattleAction
{
    /// <summary>
    /// Seconds allowed for turning toward the victim before the shot.
    /// </summary>
    private const float LOOK_AT_DELTA_TIME = 0.5f;

    private readonly BattleSoldierView victim;
    private readonly DamageLog damageLog;
    private readonly WeaponAttackInfo weaponAttackInfo;
    private readonly BattleSoldierView actor;

    public DistantFatalAttackAction(SoldierIdentity actorIdentity, int actorActionPoints, Grid grid, ActionName actionName, BattleSoldierView victim,
                                    DamageLog damageLog, WeaponName weapon, WeaponAttackType attackType)
        : base(actorIdentity, actorActionPoints, grid, actionName)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");

        actor = grid.GetAliveSoldier(actorIdentity);
        AssertUtils.NotNull(actor, "Actor");

        this.victim = victim;
        this.damageLog = damageLog;

        weaponAttackInfo = new WeaponAttackInfo(weapon, attackType);
    }

    public override void Execute()
    {
        base.Execute();

        Logger.Log(string.Format("Execute DISTANT FATAl ATTACK ACTION, weapon - {0}; Actor - {1}", weaponAttackInfo.WeaponName, actor.Identity), "ACTIONS_EXECUTION");

        var attackDamage = new AttackDamage(damageLog);
        WeaponShootingParameters shootingParams = GetShootingParameters(attackDamage);

        actor.AnimatedSoldier.LookAt(victim.transform.position, LOOK_AT_DELTA_TIME);
        actor.AnimatedSoldier.BulletLauncher.Initialize(shootingParams);
        actor.AnimatedSoldier.Attacking += Actor_Attacking;

        // Starts the primary animation whatever attack type was passed; the type still reaches the
        // shooting parameters through weaponAttackInfo.
        actor.AnimatedSoldier.StartAttack();
    }

    private WeaponShootingParameters GetShootingParameters(AttackDamage attackDamage)
    {
        var hitImpactsFactory = new HitImpactsFactory(Grid, weaponAttackInfo, HitEffectsManager.Instance, AudioController.Instance);
        ShotsFactory shotsFactory = new ShotsFactory(Grid, BulletsManager.Instance, hitImpactsFactory, attackDamage, victim, weaponAttackInfo, actor);
        WeaponShootingParameters shootingParams = new WeaponShootingParameters(shotsFactory, attackDamage, weaponAttackInfo, true, false, actor);

        return shootingParams;
    }

    private void Actor_Attacking(FightingAnimatedSoldier animatedSoldier)
    {
        actor.AnimatedSoldier.Attacking -= Actor_Attacking;

        actor.AnimatedSoldier.BulletLauncher.Finished += BulletLauncher_Finished;
        actor.AnimatedSoldier.BulletLauncher.LaunchBullets();
    }

    private void BulletLauncher_Finished()
    {
        actor.AnimatedSoldier.BulletLauncher.Finished -= BulletLauncher_Finished;

        // Copied into a list so it can be indexed; damageLog must hold at least one item.
        List<DamageLogItem> damage = new List<DamageLogItem>(damageLog.Items);

        // Only the first item is applied; for example, a log of three items applies just the first
        // amount.
        ApplyAttackToVictim(damage[0]);

        OnFinished();
    }

    private void ApplyAttackToVictim(DamageLogItem damageItem)
    {
        // The hint, damage and effect removal happen after the bullets finish, not when they are
        // fired.
        BattleHintHelper.ShowDamageHint(victim.transform, damageItem);
        victim.ApplyDamage(damageItem.Amount);
        // All of the victim's effects are discarded after the damage is applied.
        victim.Effects.DiscardAllEffects();
    }
}
