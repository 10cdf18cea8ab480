/*
 * Runs one scripted rocket strike from an attacker on a target. The constructor finds both
 * soldiers on the grid and sets the shot count to three. Launch builds shooting parameters for a
 * primary RPG-7 attack and hands them to a launcher, and Finished is raised once the launcher
 * reports that it is done. Listeners should subscribe to Finished before calling Launch.
 */
using System;
using Dranera.Troopers.Common.Simulation;

public class AirStrike
{
    private const int ROCKETS_COUNT = 3;

    private readonly Grid grid;
    private readonly AttackDamage attackDamage;
    private readonly BattleSoldierView victim;
    private readonly BattleSoldierView attacker;

    private AirStrikeLauncher airStrikeLauncher;

    public event Action Finished;

    public AirStrike(SoldierIdentity attacker, SoldierIdentity target, Grid grid, AttackDamage attackDamage)
    {
        this.grid = grid;
        // The shot count becomes three, while the incoming ShotDamages list is passed through, so
        // the new object shares that list instead of holding a copy.
        this.attackDamage = new AttackDamage(ROCKETS_COUNT, attackDamage.ShotDamages);
        victim = grid.GetAliveSoldier(target);
        this.attacker = grid.GetAliveSoldier(attacker);
    }

    public void Launch()
    {
        airStrikeLauncher = AirStrikeLauncher.GetLauncher();
        WeaponShootingParameters parameters = GetShootingParameters();
        airStrikeLauncher.Initialize(parameters);
        // Subscribing before LaunchBullets keeps the handler attached even if the launcher reports
        // completion during that call.
        airStrikeLauncher.Finished += AirStrikeLauncher_Finished;
        airStrikeLauncher.LaunchBullets();
    }

    private WeaponShootingParameters GetShootingParameters()
    {
        var weaponAttackInfo = new WeaponAttackInfo(WeaponName.LauncherSingleFireNgRPG7, WeaponAttackType.Primary);
        var effectsFactory = new HitImpactsFactory(grid, weaponAttackInfo, Singleton<HitEffectsManager>.Instance, PersistentGenericSingleton<AudioController>.Instance);
        var shotsFactory = new ShotsFactory(grid, Singleton<BulletsManager>.Instance, effectsFactory, attackDamage, victim, weaponAttackInfo, attacker);
        var parameters = new WeaponShootingParameters(shotsFactory, attackDamage, weaponAttackInfo, false, true, attacker);
        return parameters;
    }

    private void AirStrikeLauncher_Finished()
    {
        airStrikeLauncher.Finished -= AirStrikeLauncher_Finished;
        OnFinished();
    }

    private void OnFinished()
    {
        // Copying the delegate first keeps the null check and the call on the same value.
        var finished = Finished;
        if (finished != null)
            finished();
    }
}
