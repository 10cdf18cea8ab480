/*
 * Performs a secondary hook attack from one soldier on another. Execute turns the attacker toward
 * the victim and waits for the attacker's bullet launcher to raise Finished. When that launcher is
 * a HookLauncher, it also starts the secondary attack animation and launches shots built by
 * GetShootingParameters.
 */
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public sealed class UnderBarrelHookAttackAction : ActiveBattleAction
{
    private const float LOOK_AT_DELTA_TIME = 0.5f;

    private readonly AttackDamage attackDamage;
    private readonly BattleSoldierView victim;
    private readonly BattleSoldierView attacker;

    public UnderBarrelHookAttackAction(
        SoldierIdentity actorIdentity, 
        int actorActionPoints,
        Grid grid,
        ActionName actionName, 
        DamageLog damageLog, 
        SoldierIdentity targetSoldierId)
        : base(actorIdentity, actorActionPoints, grid, actionName)
    {
        attackDamage = new AttackDamage(damageLog);
        // Both soldiers are looked up among the alive soldiers when the action is built.
        victim = grid.GetAliveSoldier(targetSoldierId);
        attacker = grid.GetAliveSoldier(actorIdentity);
    }

    public override void Execute()
    {
        base.Execute();

        attacker.AnimatedSoldier.LookAt(victim.transform.position, LOOK_AT_DELTA_TIME);
        // Subscribed before launching, so a launcher that finishes inside LaunchBullets is still
        // seen.
        attacker.AnimatedSoldier.BulletLauncher.Finished += HookAttack_Finished;
        var hookLauncher = attacker.AnimatedSoldier.BulletLauncher as HookLauncher;

        if (hookLauncher != null)
        {
            attacker.AnimatedSoldier.StartSecondaryAttack();
            // Initialized before launching, so the launch uses this attack's shots factory and
            // damage.
            hookLauncher.Initialize(GetShootingParameters());
            hookLauncher.LaunchBullets();
        }
    }

    private WeaponShootingParameters GetShootingParameters()
    {
        var attackInfo = new WeaponAttackInfo(WeaponName.HookUnderBarrel, WeaponAttackType.Secondary);
        // Builds the chain: attack info for the under-barrel hook secondary attack, a hit impacts
        // factory using the grid and the shared effect and audio managers, and a shots factory
        // aimed at the victim with this attack's damage.
        var hitImpactsFactory = new HitImpactsFactory(Grid, attackInfo, HitEffectsManager.Instance, AudioController.Instance);
        var shotsFactory = new ShotsFactory(Grid, BulletsManager.Instance, hitImpactsFactory, attackDamage, victim, attackInfo, attacker);
        return new WeaponShootingParameters(shotsFactory, attackDamage, attackInfo, false, true, attacker);
    }

    private void HookAttack_Finished()
    {
        attacker.AnimatedSoldier.BulletLauncher.Finished -= HookAttack_Finished;
        OnFinished();
    }
}
