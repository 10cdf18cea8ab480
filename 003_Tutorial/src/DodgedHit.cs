/*
 * Shows a shot that the target dodged. It applies the post-shot effects for each damage entry and
 * shows a dodge hint over every initial target that is still alive. When no IMissedBulletBehaviour
 * is given, the dodge is shown at once inside Apply. Otherwise a miss flight is started first, and
 * the dodge is shown when the behaviour signals Missed. VisualizationFinished follows the
 * behaviour's MissActionFinished. In both branches ImpactFinished is raised before Apply returns,
 * and IsHit is always false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class DodgedHit : IHitImpact
{
    private readonly WeaponAttackInfo weaponAttackInfo;
    private readonly IList<ShotDamage> attackDamage;
    private readonly Grid grid;
    private readonly BattleSoldierView attacker;
    private readonly IMissedBulletBehaviour missedBulletBehaviour;

    public DodgedHit(
        Grid grid,
        BattleSoldierView attacker,
        IMissedBulletBehaviour missedBulletBehaviour,
        WeaponAttackInfo weaponAttackInfo, 
        IList<ShotDamage> attackDamage)
    {
        // The attacker is required because GetAttackerEffects reads attacker.IsAlive for every
        // damage entry.
        AssertUtils.NotNull(attacker, "attacker");

        this.grid = grid;
        this.attacker = attacker;
        this.missedBulletBehaviour = missedBulletBehaviour;
        this.weaponAttackInfo = weaponAttackInfo;
        this.attackDamage = attackDamage;
    }

    public event Action ImpactFinished;
    public event Action VisualizationFinished;

    public bool IsHit
    {
        get { return false; }
    }

    /// <summary>
    /// A null behaviour selects the immediate dodge path. A non-null one makes the dodge wait for
    /// the bullet's miss flight.
    /// </summary>
    public void Apply(Vector3 target)
    {
        if (missedBulletBehaviour == null)
        {
            ShowDodge();
        }
        else
        {
            ShowMiss(target);
        }

        // In both branches impact is reported synchronously. With a behaviour, this happens before
        // the dodge itself is shown.
        OnImpactFinished();
    }

    /// <summary>
    /// Entries whose initial target is no longer alive on the grid get neither post effects nor a
    /// hint. Each remaining entry first applies its effects and then shows its hint.
    /// </summary>
    private void ShowDodge()
    {
        foreach (var damage in attackDamage)
        {
            var victim = grid.GetAliveSoldier(damage.InitialTarget);
            if (victim)
            {
                ApplyPostEffects(damage);
                ShowDodgeHint(victim);
            }
        }
    }

    private void ShowDodgeHint(BattleSoldierView target)
    {
        BattleHintHelper.ShowDodgeHint(target.transform);
    }

    /// <summary>
    /// Victim effects are applied before attacker effects for the same damage entry.
    /// </summary>
    private void ApplyPostEffects(ShotDamage damage)
    {
        var weaponPostEffects = GetVictimEffects(damage);
        foreach (var weaponPostEffect in weaponPostEffects)
        {
            weaponPostEffect.Apply();
        }

        var attackerPostEffects = GetAttackerEffects(damage);
        foreach (var attackerPostEffect in attackerPostEffects)
        {
            attackerPostEffect.Apply();
        }
    }

    /// <summary>
    /// Liveness is checked for DamagedSoldier, which can be a different soldier from the
    /// InitialTarget used in ShowDodge. The shot damage then picks its victim effects from that
    /// flag.
    /// </summary>
    private IEnumerable<AnimatedSoldierEffect> GetVictimEffects(ShotDamage damage)
    {
        var targetSoldier = grid.GetAliveSoldier(damage.DamagedSoldier);
        var isAlive = targetSoldier != null;

        return damage.GetVictimPostEffects(isAlive);
    }

    /// <summary>
    /// The attacker's current alive state decides which attacker effects the shot damage returns.
    /// </summary>
    private IEnumerable<AnimatedSoldierEffect> GetAttackerEffects(ShotDamage damage)
    {
        return damage.GetAttackerPostEffect(attacker.IsAlive);
    }

    /// <summary>
    /// Subscribing before StartMissBehaviour catches Missed and MissActionFinished even if the
    /// behaviour raises them during the call.
    /// </summary>
    private void ShowMiss(Vector3 target)
    {
        var bulletStartSpeed = WeaponProperties.GetBulletStartSpeed(weaponAttackInfo);
        missedBulletBehaviour.MissActionFinished += MissedBulletBehaviour_MissActionFinished;
        missedBulletBehaviour.Missed += MissedBulletBehaviour_Missed;

        missedBulletBehaviour.StartMissBehaviour(weaponAttackInfo, target, bulletStartSpeed);
    }

    /// <summary>
    /// Unsubscribes before calling ShowDodge, so the dodge effects and hints are shown at most once
    /// per subscription.
    /// </summary>
    private void MissedBulletBehaviour_Missed()
    {
        missedBulletBehaviour.Missed -= MissedBulletBehaviour_Missed;
        ShowDodge();
    }

    /// <summary>
    /// A one-shot relay from the behaviour's finish signal to VisualizationFinished.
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
