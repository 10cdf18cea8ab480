/*
 * Drives a grappling-hook projectile that flies to a target while a rope spline is stretched from
 * its launch point. It returns to the launcher only after touching a soldier. Initialize must run
 * before Launch: it stores the launcher transform and target and hands the hook Bullet a BulletHit
 * built from the shared singletons. Flight events set the flags that LateUpdate uses to redraw the
 * rope. OnTriggerEnter records the touched soldier, and hit events then pin the hook to that
 * soldier's feet. The impact-finished event starts the return flight, and its end reattaches the
 * hook and raises Finished.
 */
using System;
using PicoGames.QuickRopes;
using UnityEngine;

/// <summary>
/// Крюк, визуализирующий выстрел крюковой винтовки
/// </summary>
public sealed class Hook : MonoBehaviour
{
    /// <summary>
    /// Скорость возвращения крюка на место после выстрела
    /// </summary>
    private const float HOOK_RETURN_SPEED = 80f;

    /// <summary>
    /// Компонент логики выстрела
    /// </summary>
    [SerializeField]
    private Bullet hook;
    /// <summary>
    /// Компонент полета крюка
    /// </summary>
    [SerializeField]
    private StraightBulletFlight bulletFlight;
    /// <summary>
    /// Веревка
    /// </summary>
    [SerializeField]
    private QuickRope quickRope;
    /// <summary>
    /// Крюк попал в цель?
    /// </summary>
    private bool isCollided;
    /// <summary>
    /// Компонент цели, куда попал крюк
    /// </summary>
    private BattleSoldierView hitedSoldierView;
    /// <summary>
    /// Точка, из которой выстрелили крюком
    /// </summary>
    private Transform spawnPoint;
    /// <summary>
    /// Крюк в полете?
    /// </summary>
    private bool isFlightStarted;
    /// <summary>
    /// Позиция цели
    /// needs for first launch
    /// </summary>
    private Vector3 targetPosition;

    /// <summary>
    /// Действие, когда полет закончился
    /// </summary>
    public event Action Finished;

    /// <summary>
    /// Only stores state and prepares the Bullet; nothing moves until Launch is called.
    /// </summary>
    public void Initialize(Vector3 target, WeaponShootingParameters shootingParameters, Transform launcherTransform)
    {
        spawnPoint = launcherTransform;
        targetPosition = target;

        var bulletHit = new BulletHit(Singleton<Grid>.Instance,
                                      Singleton<HitEffectsManager>.Instance,
                                      PersistentGenericSingleton<AudioController>.Instance,
                                      hook.transform,
                                      shootingParameters.AttackDamage.ShotDamages,
                                      shootingParameters.WeaponAttackInfo,
                                      shootingParameters.Attacker);
        hook.Initialize(bulletHit, shootingParameters.WeaponAttackInfo);
    }

    public void Launch()
    {
        hook.Launch(targetPosition);
        // Detaches from the launcher so the hook travels in world space instead of following the
        // launcher's movement.
        transform.parent = null;
        transform.localRotation = Quaternion.identity;
    }
    private void Awake()
    {
        hook.BulletImpactFinished += Hook_BulletImpactFinished;
        hook.BulletHitTheTarget += Hook_BulletHitTheTarget;

        bulletFlight.FlightStarted += Hook_FlightStarted;
        ResetTransform();
    }

    /// <summary>
    /// The rope is rebuilt after Update-driven movement, so both spline ends match this frame's
    /// positions of the spawn point and hook.
    /// </summary>
    private void LateUpdate()
    {
        if (isFlightStarted)
        {
            quickRope.Spline.SetControlPoint(0, spawnPoint.position, Space.World);
            quickRope.Spline.SetControlPoint(1, transform.position, Space.World);
            quickRope.Generate();
        }
    }

    /// <summary>
    /// Only colliders carrying a BattleSoldierView count; the recorded soldier is what the hit and
    /// impact handlers act on.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        var soldierView = other.GetComponent<BattleSoldierView>();
        if (soldierView)
        {
            isCollided = true;
            hitedSoldierView = soldierView;
        }
    }

    private void ResetTransform()
    {
        transform.localRotation = Quaternion.identity;
        transform.localPosition = Vector3.zero;
    }

    private void Hook_FlightStarted(BulletFlightStartedEventArgs obj)
    {
        isFlightStarted = true;
    }

    private void Hook_BulletHitTheTarget(BulletHitTargetEventArgs e)
    {
        if (isCollided)
        {
            // Parenting to the foot bone makes the hook follow the soldier's animation until the
            // impact finishes.
            transform.parent = hitedSoldierView.AnimatedSoldier.Avatar.FootsBone;
        }
    }

    private void Hook_BulletImpactFinished(Bullet bullet)
    {
        // Without a soldier contact no return flight starts, so Finished is not raised for that
        // shot.
        if (isCollided)
        {
            // Subscribed only here, so the handler runs for the return flight; it unsubscribes
            // itself, firing once per return.
            bulletFlight.FlightFinished += BulletFlight_FlightFinished;
            transform.parent = null;
            transform.localRotation = Quaternion.identity;

            bulletFlight.StartFlightToTarget(spawnPoint.position, HOOK_RETURN_SPEED);
        }
    }

    private void BulletFlight_FlightFinished(BulletFlightFinishedEventArgs obj)
    {
        bulletFlight.FlightFinished -= BulletFlight_FlightFinished;
        // Finished handlers run before the flags and transform are reset.
        OnFinished();
        isFlightStarted = false;
        isCollided = false;
        transform.parent = spawnPoint;
        // Redraws the rope once more after reparenting, since LateUpdate stops once
        // isFlightStarted is false.
        quickRope.Spline.SetControlPoint(0, spawnPoint.position, Space.World);
        quickRope.Spline.SetControlPoint(1, transform.position, Space.World);
        quickRope.Generate();
        ResetTransform();
    }

    private void OnFinished()
    {
        var handler = Finished;
        if (handler != null)
        {
            handler();
        }
    }
}
