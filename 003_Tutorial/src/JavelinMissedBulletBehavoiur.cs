using System;
using UnityEngine;

/// <summary>
/// Специальное поведение для пуль, которые должны лететь мимо цели (или другими словами, промахиваться).
/// Поведение аналогично <see cref="MissedBulletBehaviour"/>
/// но для пуль из артиллерии.
/// </summary>
public sealed class JavelinMissedBulletBehavoiur : MonoBehaviour, IMissedBulletBehaviour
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
    public event Action Missed;

    /// <summary>
    /// Событие: поведения пули при промахе завершилось.
    /// </summary>
    public event Action MissActionFinished;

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
        // The collider stays off until a miss starts, so hits on obstacles count only during the
        // miss.
        SetEnabledCollider(false);
    }

    public void StartMissBehaviour(WeaponAttackInfo weaponAttackInfo, Vector3 target, float bulletSpeed)
    {
        this.weaponAttackInfo = weaponAttackInfo;
        isMissBehaviourEnabled = true;
        SetEnabledCollider(true);
        // With isFlyingAway false a collision raises Missed as well as MissActionFinished.
        isFlyingAway = false;
        // The target argument is passed as a velocity; the javelin flight itself uses its forward
        // direction for the end point, and bulletSpeed is not used.
        bulletFlight.StartFlightToDirection(target, WeaponProperties.GetBulletFlyAwayTime(weaponAttackInfo));
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Compared with the layer index, not a mask bit.
        int bulletCollisionLayerMask = LayerMask.NameToLayer("BulletCollision");
        // Ignores triggers once the behaviour has ended, so one miss is handled only once.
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
            // Always forced to trigger so OnTriggerEnter fires instead of a physical collision.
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
        if (!isFlyingAway)
        {
            OnMissed();
        }
        // Cleared before MissActionFinished so handlers see the behaviour as finished.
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

    private void StopFlight()
    {
        bulletFlight.StopFlight();
    }

    /// <summary>
    /// Действие: пуля промахнулась.
    /// </summary>
    private void OnMissed()
    {
        Action handler = Missed;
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
        Action handler = MissActionFinished;
        if (handler != null)
        {
            handler();
        }
    }
}
