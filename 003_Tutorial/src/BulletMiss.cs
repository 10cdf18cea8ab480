/*
 * Handles a missed bullet by passing the miss flight to an IMissedBulletBehaviour and reporting
 * progress through two events. ImpactFinished fires as soon as the miss flight starts.
 * VisualizationFinished waits for the behaviour's MissActionFinished event. When the behaviour
 * signals Missed, a miss hint appears over the target soldier, but only if one was supplied and is
 * still alive. IsHit is always false.
 */
using System;
using UnityEngine;

public sealed class BulletMiss : IHitImpact
{
    private readonly BattleSoldierView targetSoldierView;
    private readonly WeaponAttackInfo weaponAttackInfo;
    private readonly IMissedBulletBehaviour missedBulletBehaviour;

    /// <summary>
    /// This overload also records the target view so a miss hint can be shown; the two-argument
    /// overload leaves it null and no hint appears.
    /// </summary>
    public BulletMiss(IMissedBulletBehaviour missedBulletBehaviour, WeaponAttackInfo weaponAttackInfo, BattleSoldierView targetSoldierView)
        : this(missedBulletBehaviour, weaponAttackInfo)
    {
        this.targetSoldierView = targetSoldierView;
    }

    public BulletMiss(IMissedBulletBehaviour missedBulletBehaviour, WeaponAttackInfo weaponAttackInfo)
    {
        this.missedBulletBehaviour = missedBulletBehaviour;
        this.weaponAttackInfo = weaponAttackInfo;
    }

    public event Action ImpactFinished;
    public event Action VisualizationFinished;

    public bool IsHit
    {
        get { return false; }
    }

    public void Apply(Vector3 target)
    {
        // The start speed comes from the weapon table in WeaponProperties. Weapons not listed
        // there get 0.
        var bulletStartSpeed = WeaponProperties.GetBulletStartSpeed(weaponAttackInfo);
        // Both handlers are attached before StartMissBehaviour runs, so events the behaviour
        // raises synchronously while starting are not lost.
        missedBulletBehaviour.MissActionFinished += MissedBulletBehaviour_MissActionFinished;
        missedBulletBehaviour.Missed += MissedBulletBehaviour_Missed;

        missedBulletBehaviour.StartMissBehaviour(weaponAttackInfo, target, bulletStartSpeed);

        // Impact is reported right after the flight starts, without waiting for it; callers
        // wanting the end of the animation must listen to VisualizationFinished.
        OnImpactFinished();
    }

    private void ShowMissHint()
    {
        BattleHintHelper.ShowMissHint(targetSoldierView.transform);
    }

    /// <summary>
    /// A one-shot handler: it unsubscribes on its first call, so a behaviour that is reused does
    /// not show a second hint.
    /// </summary>
    private void MissedBulletBehaviour_Missed()
    {
        missedBulletBehaviour.Missed -= MissedBulletBehaviour_Missed;
        // Unity's object truth test is false both for a null reference and for a destroyed view,
        // so both cases skip the hint.
        if (targetSoldierView && targetSoldierView.IsAlive)
        {
            ShowMissHint();
        }
    }

    /// <summary>
    /// Also a one-shot handler; it turns the behaviour's finish signal into this object's
    /// VisualizationFinished.
    /// </summary>
    private void MissedBulletBehaviour_MissActionFinished()
    {
        missedBulletBehaviour.MissActionFinished -= MissedBulletBehaviour_MissActionFinished;
        OnVisualizationFinished();
    }

    private void OnImpactFinished()
    {
        var handler = ImpactFinished;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnVisualizationFinished()
    {
        var handler = VisualizationFinished;
        if (handler != null)
        {
            handler();
        }
    }
}
