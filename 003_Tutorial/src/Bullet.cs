/*
 * Pooled projectile that, on a hit, flies via its BulletFlight and applies its hit impact where it
 * lands; on a miss it applies the impact at the target without flying. Initialize must run before
 * Launch, and OnPut clears the impact when the bullet goes back to the pool. BulletImpactFinished
 * reports that the impact is over, and when the impact's visualization ends the bullet hands
 * itself to BulletsManager.
 */
using System;
using UnityEngine;
using Dranera.Unity;

public sealed class Bullet : CacheObject
{
    [Tooltip("Value indicating whether bullets manager doesn't return the bullet in pool.")]
    [SerializeField]
    private bool isPersistant;

    [Tooltip("Object, encapsulating logic of visualization of bullet's flight.")]
    [SerializeField]
    private BulletFlight bulletFlight;

    private IHitImpact hitImpact;
    private WeaponAttackInfo weaponAttackInfo;
    
    public event Action<Bullet> BulletImpactFinished;
    public event Action<BulletHitTargetEventArgs> BulletHitTheTarget;

    public bool IsPersistant
    {
        get
        {
            return this.isPersistant;
        }
    }

    public bool IsMissed
    {
        get
        {
            // Throws NullReferenceException before Initialize or after OnPut, since hitImpact is
            // null then.
            return !this.hitImpact.IsHit;
        }
    }

    public override void OnPut()
    {
        base.OnPut();
        this.hitImpact = null;
    }

    public void Initialize(IHitImpact hitImpact, WeaponAttackInfo weaponAttackInfo)
    {
        this.hitImpact = hitImpact;
        this.weaponAttackInfo = weaponAttackInfo;
    }

    public void Launch(Vector3 target)
    {
        var bulletSpeed = WeaponProperties.GetBulletStartSpeed(this.weaponAttackInfo);

        // The bullet faces the target on both the hit and the miss path.
        this.transform.rotation = Quaternion.LookRotation(target - this.transform.position, Vector3.up);

        // Misses skip the flight entirely.
        if (this.hitImpact.IsHit)
        {
            this.bulletFlight.FlightFinished += this.BulletFlight_FlightFinished;
            this.bulletFlight.StartFlightToTarget(target, bulletSpeed);
        }
        else
        {
            this.ApplyBulletImpact(target);
        }
    }

    private void ApplyBulletImpact(Vector3 target)
    {
        // Each handler unsubscribes itself when it fires, so a reused bullet does not pile up
        // subscriptions.
        this.hitImpact.ImpactFinished += this.HitImpactImpactFinished;
        this.hitImpact.VisualizationFinished += this.HitImpactVisualizationFinished;
        this.hitImpact.Apply(target);
    }

    #region Event Handlers

    private void BulletFlight_FlightFinished(BulletFlightFinishedEventArgs e)
    {
        this.bulletFlight.FlightFinished -= this.BulletFlight_FlightFinished;

        var args = new BulletHitTargetEventArgs(e.MomentaryVelocity);
        this.OnBulletHitTheTarget(args);

        // A non-persistent bullet is hidden on arrival, and the impact is applied where the
        // flight's last frame left it.
        if (!this.isPersistant)
        {
            this.gameObject.SetActive(false);
        }

        this.ApplyBulletImpact(this.transform.position);
    }

    private void HitImpactImpactFinished()
    {
        this.hitImpact.ImpactFinished -= this.HitImpactImpactFinished;

        this.OnBulletImpactFinished(this);
    }

    private void HitImpactVisualizationFinished()
    {
        this.hitImpact.VisualizationFinished -= this.HitImpactVisualizationFinished;

        BulletsManager.Instance.PutBullet(this);
    }

    #endregion

    #region Event Invokators

    private void OnBulletImpactFinished(Bullet e)
    {
        Action<Bullet> handler = this.BulletImpactFinished;
        if (handler != null)
            handler(e);
    }

    private void OnBulletHitTheTarget(BulletHitTargetEventArgs e)
    {
        Action<BulletHitTargetEventArgs> handler = this.BulletHitTheTarget;
        if (handler != null)
            handler(e);
    }

    #endregion
}
