using UnityEngine;

/// <summary>
/// Специальное поведение для пуль, которые должны лететь мимо цели (или другими словами, промахиваться).
/// </summary>
public sealed class MissedBulletBehaviour : MonoBehaviour, IMissedBulletBehaviour
{
    /// <summary>
    /// Объект, инкапсулирующий логику визуализации полета пули
    /// </summary>
    [Tooltip("Object, encapsulating logic of visualization of bullet's flight.")]
    [SerializeField]
    private BulletFlight bulletFlight;

    /// <summary>
    /// Активно ли данное поведение для пули.
    /// </summary>
    private bool isMissBehaviourEnabled;

    /// <summary>
    /// Летит ли пуля мимо цели, если она выключается?
    /// Если false, то пуля улетает в никуда.
    /// </summary>
    private bool isFlyingAway;

    /// <summary>
    /// Информация об атаке промахнувшейся пули.
    /// </summary>
    private WeaponAttackInfo weaponAttackInfo;

    /// <summary>
    /// Событие "пуля промахнулась" - когда она попыталась попасть в цель.
    /// </summary>
    public event System.Action Missed;

    /// <summary>
    /// Событие: поведения пули при промахе завершилось.
    /// </summary>
    public event System.Action MissActionFinished;

    private HitEffectsManager Effects
    {
        get { return Singleton<HitEffectsManager>.Instance; }
    }

    private AudioController AudioController
    {
        get { return PersistentGenericSingleton<AudioController>.Instance; }
    }

    private void Awake()
    {
        SetEnabledCollider(false);
    }

    public void StartMissBehaviour(WeaponAttackInfo weaponAttackInfo, Vector3 target, float bulletSpeed)
    {
        this.weaponAttackInfo = weaponAttackInfo;
        isMissBehaviourEnabled = true;
        SetEnabledCollider(true);
        isFlyingAway = false;
        // The first finish means the target point was reached, which counts as the miss.
        bulletFlight.FlightFinished += BulletFlight_BulletMissed;
        bulletFlight.StartFlightToTarget(target, bulletSpeed);
    }

    private void OnTriggerEnter(Collider collider)
    {
        int bulletCollisionLayerMask = LayerMask.NameToLayer("BulletCollision");
        if (isMissBehaviourEnabled && collider.gameObject.layer == bulletCollisionLayerMask)
        {
            HandleBulletCollision();
        }
    }

    private void SetEnabledCollider(bool isEnabled)
    {
        Collider myCollider = GetComponent<Collider>();
        if (myCollider)
        {
            myCollider.isTrigger = true;
            myCollider.enabled = isEnabled;
        }
    }

    private void HandleBulletCollision()
    {
        SetEnabledCollider(false);
        PlayHitVfx();
        PlayHitSfx();
        StopFlight();
        // A collision before reaching the target raises Missed here; after fly-away starts, Missed
        // was already raised.
        if (!isFlyingAway)
        {
            OnMissed();
        }
        isMissBehaviourEnabled = false;
        OnMissActionFinished();
    }

    /// <summary>
    /// Эффект попадания текущего выстрела в препятствие
    /// </summary>
    private void PlayHitVfx()
    {
        Effects.PlayHitEnvironmentFx(weaponAttackInfo, new PivotInfo(transform, false));
    }

    /// <summary>
    /// Проигрывание звука врезания в препятствие
    /// </summary>
    private void PlayHitSfx()
    {
        AudioController.PlayBattleSfx(AudioKeys.Battle.GetTargetHitSfx(weaponAttackInfo), transform);
    }

    private void FlyAway(Vector3 bulletVelocity)
    {
        // Logs the weapon name and attack type concatenated with no separator.
        Logger.Log(string.Format("{0}{1} bullet is flying away.", weaponAttackInfo.WeaponName, weaponAttackInfo.AttackType), "BULLET_LAUNCHER");
        float flyAwayDuration = WeaponProperties.GetBulletFlyAwayTime(weaponAttackInfo);
        bulletFlight.FlightFinished += BulletFlight_FlownAway;
        bulletFlight.StartFlightToDirection(bulletVelocity, flyAwayDuration);
    }

    private void StopFlight()
    {
        // Both handlers are removed so a stopped flight cannot raise miss events later.
        bulletFlight.FlightFinished -= BulletFlight_BulletMissed;
        bulletFlight.FlightFinished -= BulletFlight_FlownAway;
        bulletFlight.StopFlight();
    }

    /// <summary>
    /// Обработчик события промаха пули.
    /// </summary>
    /// <param name="e"></param>
    private void BulletFlight_BulletMissed(BulletFlightFinishedEventArgs e)
    {
        // Removed before FlyAway subscribes the next handler, since both listen to the same event.
        bulletFlight.FlightFinished -= BulletFlight_BulletMissed;
        isFlyingAway = true;
        OnMissed();
        // Continues along the velocity the bullet had on arrival, for the weapon's fly-away time.
        FlyAway(e.MomentaryVelocity);
    }

    private void BulletFlight_FlownAway(BulletFlightFinishedEventArgs e)
    {
        bulletFlight.FlightFinished -= BulletFlight_FlownAway;
        // The collider goes off when fly-away ends, so a later trigger cannot count again.
        SetEnabledCollider(false);
        isMissBehaviourEnabled = false;
        OnMissActionFinished();
    }

    /// <summary>
    /// Действие: пуля промахнулась.
    /// </summary>
    private void OnMissed()
    {
        System.Action handler = Missed;
        if (handler != null)
        {
            handler();
        }
    }

    /// <summary>
    /// Действие: поведение пули для промахов завершило свою работу (полёт).
    /// </summary>
    private void OnMissActionFinished()
    {
        System.Action handler = MissActionFinished;
        if (handler != null)
        {
            handler();
        }
    }
}
