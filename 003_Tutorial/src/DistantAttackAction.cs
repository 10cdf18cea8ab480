/*
 * Plays a ranged attack. Execute runs the base step and builds shooting parameters from the damage
 * log. It then turns the actor toward the victim, loads the parameters into the bullet launcher,
 * and starts the primary or secondary attack animation. When the animation raises Attacking, the
 * bullets are launched, and when the launcher reports Finished, the action finishes. Each handler
 * detaches itself before moving on.
 */
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public sealed class DistantAttackAction : ActiveBattleAction
{
    /// <summary>
    /// Seconds given to LookAt for turning toward the victim.
    /// </summary>
    private const float LOOK_AT_DELTA_TIME = 0.5f;

    private readonly DamageLog damage;
    private readonly BattleSoldierView victim;
    private readonly WeaponAttackInfo weaponAttackInfo;

    public DistantAttackAction(SoldierIdentity actorIdentity, int soldierActionPoints, Grid grid, ActionName actionName,
                                BattleSoldierView victim, DamageLog damage, WeaponName weapon, WeaponAttackType attackType )
        : base(actorIdentity, soldierActionPoints, grid, actionName)
    {
        this.victim = victim;
        this.damage = damage;
        weaponAttackInfo = new WeaponAttackInfo(weapon, attackType);
    }

    public override void Execute()
    {
        base.Execute();

        var attackDamge = new AttackDamage(damage);
        // The shots factory receives the hit impacts, victim, weapon info and actor, and the
        // parameters wrap it together with the same damage.
        WeaponShootingParameters shootingParams = GetShootingParameters(attackDamge);
        
        Actor.AnimatedSoldier.LookAt(victim.transform.position, LOOK_AT_DELTA_TIME);
        Actor.AnimatedSoldier.BulletLauncher.Initialize(shootingParams);
        // Subscribed before the animation starts, so the Attacking moment is not missed.
        Actor.AnimatedSoldier.Attacking += Actor_Attacking;

        PlayAttackAnimation();
    }

    private WeaponShootingParameters GetShootingParameters(AttackDamage attackDamage)
    {
        var hitImpactsFactory = new HitImpactsFactory(Grid, weaponAttackInfo, HitEffectsManager.Instance, AudioController.Instance);
        var shotsFactory = new ShotsFactory(Grid, BulletsManager.Instance, hitImpactsFactory, attackDamage, victim, weaponAttackInfo, Actor);
        WeaponShootingParameters shootingParams = new WeaponShootingParameters(shotsFactory, attackDamage, weaponAttackInfo, true, false, Actor);

        return shootingParams;
    }

    private void PlayAttackAnimation()
    {
        // Only Primary and Secondary start an animation.
        switch (weaponAttackInfo.AttackType)
        {
            case WeaponAttackType.Primary:
                Actor.AnimatedSoldier.StartAttack();
                break;

            case WeaponAttackType.Secondary:
                Actor.AnimatedSoldier.StartSecondaryAttack();
                break;
        }
    }

    private void Actor_Attacking(BattleAnimatedSoldier animatedSoldier)
    {
        Actor.AnimatedSoldier.Attacking -= Actor_Attacking;

        // The launcher is hooked before LaunchBullets, so its Finished event is caught.
        Actor.AnimatedSoldier.BulletLauncher.Finished += BulletLauncher_Finished;
        Actor.AnimatedSoldier.BulletLauncher.LaunchBullets();
    }

    private void BulletLauncher_Finished()
    {
        Actor.AnimatedSoldier.BulletLauncher.Finished -= BulletLauncher_Finished;
        OnFinished();
    }
}
