/*
 * Fires a queue of shots prepared by the weapon's shooting parameters, one shot per interval, and
 * raises Finished once every launched bullet has reported its impact finished and the firing
 * coroutine has ended. Initialize must be called before LaunchBullets: it stores the parameters,
 * takes the shot count and lets subclasses prepare for the ordered targets. The shooting coroutine
 * subscribes to every bullet before the queue is drained, then dequeues and launches shot by shot
 * while driving the sound, the muzzle flash and the optional group animation. HookLauncher
 * replaces secondary attacks with a single hook flight whose completion raises the same Finished
 * event.
 */
using Dranera.Troopers.Common.Simulation;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controls shooting process of attacking soldiers.
/// </summary>
public class BulletLauncher : MonoBehaviour
{
    /// <summary>
    /// Pivot where bullet should start its flight.
    /// </summary>
    [Tooltip("Pivot where bullet should start its flight.")]
    [SerializeField]
    private Transform initialBulletTransform = null;

    /// <summary>
    /// Drained by Shooting; AddBulletsEventHandlers enumerates it first, so every bullet is tracked
    /// before any shot is dequeued.
    /// </summary>
    private Queue<Shot> shotsQueue;

    /// <summary>
    /// Bullets still waiting for their impact-finished callback; set to null once Finished is
    /// raised.
    /// </summary>
    private List<Bullet> launchedBullets;

    /// <summary>
    /// True only while the Shooting coroutine runs; it blocks re-initialization and holds back
    /// Finished until the last shot is fired.
    /// </summary>
    private bool isShootingInProgress;

    private WeaponShootingParameters shootingParameters;

    public event Action Finished;

    public event Action<ShootingStartedEventArgs> ShootingStarted;

    public Transform InitialBulletPivot
    {
        get { return initialBulletTransform; }
        protected set { initialBulletTransform = value; }
    }

    public WeaponShootingParameters ShootingParameters
    {
        get { return shootingParameters; }
    }

    /// <summary>
    /// Queue length taken in Initialize, so it keeps the full count while the queue is drained;
    /// used for the sound key and the reported shooting duration.
    /// </summary>
    protected int ShotsCount { get; private set; }

    protected MuzzleShotFx MuzzleAttackFx { get; set; }

    protected virtual void Awake()
    {
        MuzzleAttackFx = GetComponent<MuzzleShotFx>();
    }

    /// <summary>
    /// Rejects re-initialization mid-shooting. The parameters field is assigned before the virtual
    /// overload runs, so overrides can already read ShootingParameters.
    /// </summary>
    public void Initialize(WeaponShootingParameters shootingParameters)
    {
        if (isShootingInProgress)
        {
            throw new InvalidOperationException(string.Format(
                "Cannot initialize bullet launcher for {0}, because shooting is still in progress.",
                shootingParameters.WeaponAttackInfo.WeaponName));
        }

        this.shootingParameters = shootingParameters;

        shotsQueue = shootingParameters.GetShotsQueue();
        ShotsCount = shotsQueue.Count;
        Initialize(shootingParameters.GetOrderedTargets());
    }
    
    public virtual void LaunchBullets()
    {
        StartCoroutine(ShootingCoroutine());
    }

    protected virtual void Initialize(IList<Transform> shotTargets)
    {
    }

    /// <summary>
    /// Called right before shot.
    /// </summary>
    protected virtual void OnPreShot(int order)
    {
    }

    /// <summary>
    /// The reported duration is interval times shot count, e.g. 3 shots at 0.2 s report 0.6 s,
    /// although the loop waits only between shots (0.4 s). Handlers are attached before Shooting
    /// runs because dequeuing removes the shots that AddBulletsEventHandlers walks through.
    /// </summary>
    protected IEnumerator ShootingCoroutine()
    {
        float shotInterval = shootingParameters.IntervalBetweenShots;
        OnShootingStarted(new ShootingStartedEventArgs(shotInterval * ShotsCount));
        SetSoldiersGroupShootingActive(true);
        AddBulletsEventHandlers();
        isShootingInProgress = true;

        yield return StartCoroutine(Shooting(shotInterval, shootingParameters.WeaponAttackInfo.AttackType));

        // All bullets may have impacted already; TryFinishShooting then raises Finished here,
        // otherwise the last impact callback does.
        isShootingInProgress = false;
        SetSoldiersGroupShootingActive(false);
        TryFinishShooting();
    }

    /// <summary>
    /// Aims 0.4 units above the target's origin, offset by the weapon's random dispersion, which
    /// depends on whether the bullet is a miss.
    /// </summary>
    protected virtual Vector3 GetShotTarget(BattleSoldierView target, Bullet bullet, int order)
    {
        Vector3 pivotPosition = target.transform.position + new Vector3(0f, 0.4f, 0f);
        Vector3 dispersion = WeaponProperties.GetShotRandomDispersion(
            shootingParameters.WeaponAttackInfo,
            transform.position,
            pivotPosition,
            bullet.IsMissed);

        return pivotPosition + dispersion;
    }

    protected void OnFinished()
    {
        var ev = Finished;
        if (ev != null)
        {
            ev();
        }
    }

    /// <summary>
    /// No wait follows the last shot, so the coroutine ends as soon as the final shot is launched,
    /// not when its bullets land.
    /// </summary>
    private IEnumerator Shooting(float shotInterval, WeaponAttackType weaponAttackType)
    {
        int shotOrder = 0;
        while (shotsQueue.Count > 0)
        {
            OnPreShot(shotOrder);
            PlayShotSFX(shotOrder);
            PlayShotFX(weaponAttackType);

            var shot = shotsQueue.Dequeue();

            Logger.Log(string.Format(
                "Shot #{0} {1} from {2}, bullets count: {3}",
                shotOrder,
                shot.GetType().Name,
                shootingParameters.WeaponAttackInfo.WeaponName,
                shot.Bullets.Count),
                "BULLET_LAUNCHER");

            for (int bulletIndex = 0; bulletIndex < shot.Bullets.Count; bulletIndex++)
            {
                var bullet = shot.Bullets[bulletIndex];
                var shotTarget = GetShotTarget(shot.Id.InitialTarget, bullet, shotOrder);

                // Each bullet is moved to the launch pivot and activated before Launch so its
                // flight starts from InitialBulletPivot.
                bullet.transform.SetGlobalPivot(InitialBulletPivot);
                bullet.gameObject.SetActive(true);
                bullet.Launch(shotTarget);
            }

            shotOrder++;
            if (shotsQueue.Count > 0)
            {
                yield return new WaitForSeconds(shotInterval);
            }
        }
    }

    private void AddBulletsEventHandlers()
    {
        // The capacity is the number of shots, only a hint; the list grows to hold every bullet of
        // every shot.
        launchedBullets = new List<Bullet>(shotsQueue.Count);

        foreach (var shot in shotsQueue)
        {
            foreach (var bullet in shot.Bullets)
            {
                launchedBullets.Add(bullet);
                bullet.BulletImpactFinished += this.Bullet_BulletImpactFinished;
            }
        }
    }

    private void PlayShotSFX(int shotIndex)
    {
        var weaponAttackInfo = shootingParameters.WeaponAttackInfo;
        // When the weapon has a single attack sound, it plays only on shot 0, keyed by the total
        // shot count; otherwise the sound is played on every shot.
        if (AudioKeys.Battle.HasWeaponSingleAttackSfx(weaponAttackInfo))
        {
            if (shotIndex == 0)
            {
                PersistentGenericSingleton<AudioController>.Instance
                    .PlayBattleSfx(AudioKeys.Battle.GetWeaponAttackSfx(weaponAttackInfo, ShotsCount), transform);
            }
        }
        else
        {
            PersistentGenericSingleton<AudioController>.Instance
                .PlayBattleSfx(AudioKeys.Battle.GetWeaponAttackSfx(weaponAttackInfo, ShotsCount), transform);
        }
    }

    private void PlayShotFX(WeaponAttackType attackType)
    {
        if (MuzzleAttackFx)
        {
            MuzzleAttackFx.PlayShotFX(attackType);
        }
    }

    private void SetSoldiersGroupShootingActive(bool isActive)
    {
        // The group animation component is optional; without it this does nothing.
        var soldiersGroupAnimation = GetComponent<SoldiersGroupShootingAnimation>();
        if (soldiersGroupAnimation)
        {
            if (isActive)
            {
                soldiersGroupAnimation.StartAnimation(shootingParameters.GetOrderedTargets(), shootingParameters.IntervalBetweenShots);
            }
            else
            {
                soldiersGroupAnimation.StopAnimation();
            }
        }
    }

    /// <summary>
    /// Both conditions are needed: bullets can land while later shots are still pending, and the
    /// last shot can be fired before earlier bullets finish.
    /// </summary>
    private bool CanFinishShooting()
    {
        return launchedBullets.Count == 0 && !isShootingInProgress;
    }
    
    private void TryFinishShooting()
    {
        if (CanFinishShooting())
        {
            launchedBullets = null;
            OnFinished();
        }
    }

    /// <summary>
    /// Unsubscribes first so the handler runs at most once per launch for each bullet.
    /// </summary>
    private void Bullet_BulletImpactFinished(Bullet bullet)
    {
        bullet.BulletImpactFinished -= this.Bullet_BulletImpactFinished;
        launchedBullets.Remove(bullet);

        Logger.Log(string.Format(
            "{0} bullet impact finished, bullets left: {1}",
            gameObject.name,
            launchedBullets.Count),
            "BULLET_LAUNCHER");

        TryFinishShooting();
    }

    private void OnShootingStarted(ShootingStartedEventArgs e)
    {
        var ev = ShootingStarted;
        if (ev != null)
        {
            ev(e);
        }
    }
}

/// <summary>
/// For secondary attacks it flies the hook instead of running the bullet queue, so ShootingStarted
/// is not raised and Finished comes from the hook's Finished event; primary attacks use the base
/// behaviour.
/// </summary>
public sealed class HookLauncher : BulletLauncher
{
    [SerializeField]
    private GameObject hookInitialPosition = null;

    [SerializeField]
    private Hook hook = null;

    public override void LaunchBullets()
    {
        if (!ShootingParameters.WeaponAttackInfo.IsPrimaryAttack)
        {
            PersistentGenericSingleton<AudioController>.Instance
                .PlayBattleSfx(AudioKeys.Battle.GetWeaponAttackSfx(ShootingParameters.WeaponAttackInfo, this.ShotsCount), transform);

            hook.Finished += this.Hook_Finished;
            hook.Launch();
        }
        else
        {
            base.LaunchBullets();
        }
    }

    protected override void Initialize(IList<Transform> shotTargets)
    {
        base.Initialize(shotTargets);
        // Secondary attacks need at least one target; the hook is shown and aimed at the first
        // ordered target.
        if (!ShootingParameters.WeaponAttackInfo.IsPrimaryAttack)
        {
            hook.gameObject.SetActive(true);
            hook.Initialize(GetShotTarget(shotTargets[0]), ShootingParameters, hookInitialPosition.transform);
        }
    }

    /// <summary>
    /// Dispersion is always computed as for a pistol secondary attack that does not miss, whatever
    /// this launcher's weapon is.
    /// </summary>
    private Vector3 GetShotTarget(Transform target)
    {
        var pivotPosition = target.transform.position + new Vector3(0f, 0.4f, 0f);
        var attackInfo = new WeaponAttackInfo(WeaponName.Pistol, WeaponAttackType.Secondary);
        var dispertion = WeaponProperties.GetShotRandomDispersion(attackInfo, transform.position, pivotPosition, false);

        return pivotPosition + dispertion;
    }

    private void Hook_Finished()
    {
        // Detaches so the next secondary attack subscribes afresh without duplicate callbacks.
        hook.Finished -= this.Hook_Finished;
        OnFinished();
    }
}
