/*
 * Maps gameplay animation requests onto Mecanim parameters of the base controller's Animator and
 * turns animator progress into attack and finish events. Each request routes a constant trigger to
 * the base's SetState or TriggerAction; suffer and fatal-suffer triggers come from
 * SoldierAnimationUtils. The three attack methods raise StartAttacking at once and arm a flag.
 * Update then watches the Attack curve and raises Attacking once it passes 0.5. OnActionFinished
 * forces Attacking if the curve never got there, then raises AnimationFinished.
 */
using System;
using UnityEngine;

public sealed class MecanimAnimLibrary : MecanimBaseController, IAnimLibrary, IAttackEvents
{
    private const string LOG_TAG = "MECANIM";

    [SerializeField] private bool triggerSteadyStateOnStart;

    public event Action StartAttacking;
    public event Action Attacking;
    public event Action AnimationFinished;

    /// <summary>
    /// Armed by the attack methods and cleared by whichever of Update or OnActionFinished raises
    /// Attacking first, so Attacking fires at most once per arming.
    /// </summary>
    private bool isListeningForAttackEvents;

    /// <summary>
    /// Value the Attack curve must exceed before Attacking is raised.
    /// </summary>
    private const float THRESHOLD = 0.5f;

    protected override void Update()
    {
        // The curve is polled only while an attack is armed, and the comparison is strict, so a
        // value of exactly 0.5 does not fire.
        base.Update();

        if (isListeningForAttackEvents)
        {
            float timeToAttack = Animator.GetFloat(MecanimConstants.Curves.AttackId);
            if (timeToAttack > THRESHOLD)
            {
                isListeningForAttackEvents = false;
                OnAttacking();
            }
        }
    }

    public void StartSteady()
    {
        SetState(MecanimConstants.StateTriggers.SteadyId);
    }

    public void Attack()
    {
        // StartAttacking is raised before the flag is armed and the trigger set, so subscribers
        // always see it before Attacking.
        OnStartAttacking();

        isListeningForAttackEvents = true;
        TriggerAction(GetAttackTrigger());
    }

    public void SecondaryAttack()
    {
        // Same arming as Attack, with the fixed secondary trigger.
        OnStartAttacking();

        isListeningForAttackEvents = true;
        TriggerAction(MecanimConstants.BodyTopActionTriggers.SecondaryAttackId);
    }

    public void FatalAttack()
    {
        OnStartAttacking();

        isListeningForAttackEvents = true;
        TriggerAction(MecanimConstants.SolidActionTriggers.FatalAttackId);
    }

    public void StartLevitate()
    {
        TriggerAction(MecanimConstants.StateTriggers.StartLevitateId);
    }

    public void EndLevitate()
    {
        TriggerAction(MecanimConstants.StateTriggers.EndLevitateId);
    }

    public void Jump()
    {
        TriggerAction(MecanimConstants.LocomotionsTriggers.JumpId);
    }

    public void Suffer(WeaponAttackInfo weaponAttackInfo, float recoveryNormTime)
    {
        MecanimParameter animationParameter = SoldierAnimationUtils.GetSufferActionTrigger(weaponAttackInfo);

        // The recovery time is written before the trigger, so it is already set when the suffer
        // action starts.
        SetRecoveringNormTime(recoveryNormTime);
        TriggerAction(animationParameter);
    }

    public void SufferFromFatalAttack(WeaponAttackInfo weaponAttackInfo)
    {
        // Every fatal hit sets a death state, the fatal-knife kill state for FatalKnifeTier2 and
        // plain dead otherwise. Only FatalKnifeTier1 also triggers an action, and it is the only
        // weapon GetFatalSufferActionTrigger accepts without throwing.
        MecanimParameter stateParameter = SoldierAnimationUtils.GetFatalSufferStateTrigger(weaponAttackInfo);
        SetState(stateParameter);

        if (SoldierAnimationUtils.HasFatalSufferAction(weaponAttackInfo))
        {
            MecanimParameter endParameter = SoldierAnimationUtils.GetFatalSufferActionTrigger(weaponAttackInfo);
            TriggerAction(endParameter);
        }
    }

    public float GetSufferingDuration(WeaponAttackInfo weaponAttackInfo)
    {
        // Weapons outside the utility's duration table yield 0.
        return SoldierAnimationUtils.GetSufferingDuration(weaponAttackInfo);
    }

    public void Victory()
    {
        SetState(MecanimConstants.StateTriggers.VictoryId);
    }

    public void LevelUp()
    {
        TriggerAction(MecanimConstants.SolidActionTriggers.LevelUpId);
    }

    public void BecomeBurned()
    {
        TriggerAction(MecanimConstants.SolidActionTriggers.BurningId);
    }

    public void BecomeDefenseless()
    {
        TriggerAction(MecanimConstants.SolidActionTriggers.DefenselessId);
    }

    public void Death()
    {
        SetState(MecanimConstants.StateTriggers.DeadId);
    }

    public void LieDown()
    {
        SetState(MecanimConstants.StateTriggers.LieId);
    }

    public void InstantKarmaLieDown()
    {
        SetState(MecanimConstants.StateTriggers.InstantKarmaLieId);
    }

    public void HideWeapon()
    {
        SetState(MecanimConstants.StateTriggers.HideWeaponId);
    }

    public void SetSpeed(float speed)
    {
        Animator.SetFloat(MecanimConstants.Parameters.SpeedId, speed);
    }

    public void MoveForward()
    {
        SetState(MecanimConstants.LocomotionsTriggers.MoveForwardId);
    }

    public void MoveBackward()
    {
        SetState(MecanimConstants.LocomotionsTriggers.MoveBackwardId);
    }

    public void DrinkPotion()
    {
        TriggerAction(MecanimConstants.BodyTopActionTriggers.EnergeticDrinkingId);
    }

    public void StartStun()
    {
        SetState(MecanimConstants.StateTriggers.StunId);
    }

    public void StartWeakness()
    {
        SetState(MecanimConstants.StateTriggers.WeaknessId);
    }

    public void StartIdle()
    {
        SetState(MecanimConstants.StateTriggers.ReadyId);
    }

    public void TeleportationIn()
    {
        TriggerAction(MecanimConstants.SolidActionTriggers.TeleportationInId);
    }

    public void TeleportationOut()
    {
        TriggerAction(MecanimConstants.SolidActionTriggers.TeleportationOutId);
    }

    public void Reload()
    {
        TriggerAction(MecanimConstants.BodyTopActionTriggers.ReloadId);
    }

    public void Knockback()
    {
        TriggerAction(MecanimConstants.SolidActionTriggers.KnockbackId);
    }

    public void Provoke()
    {
        TriggerAction(MecanimConstants.SolidActionTriggers.ProvokeId);
    }

    public void InstantKarma()
    {
        TriggerAction(MecanimConstants.SolidActionTriggers.InstantKarmaId);
    }

    protected override void OnActionFinished()
    {
        // If an armed attack finishes before its curve passed 0.5, Attacking is forced here, with
        // a warning in debug, so listeners still get it before AnimationFinished.
        if (isListeningForAttackEvents)
        {
            if (debug)
            {
                Logger.LogWarning(string.Format("{0} Attack events was not fired in a proper way. Forcing animation events. Please check animation curves.", transform.parent ? transform.parent.name : gameObject.name), LOG_TAG);
            }
            isListeningForAttackEvents = false;
            OnAttacking();
        }

        OnAnimationFinished();
    }

    private void SetRecoveringNormTime(float recoveringNormTime)
    {
        Animator.SetFloat(MecanimConstants.Parameters.RecoveryNormTimeId, recoveringNormTime);
    }

    private MecanimParameter GetAttackTrigger()
    {
        // The integer Random.Range excludes its max, so this is 0 or 1 with equal odds. On 1,
        // Attack2 is used only when HasParameter finds it by name, so controllers without it
        // always get Attack.
        int actionIndex = UnityEngine.Random.Range(0, 2);

        if (actionIndex == 1)
        {
            return HasParameter(MecanimConstants.BodyTopActionTriggers.Attack2Id.Name, Animator) ? MecanimConstants.BodyTopActionTriggers.Attack2Id : MecanimConstants.BodyTopActionTriggers.AttackId;
        }

        return MecanimConstants.BodyTopActionTriggers.AttackId;
    }

    private void OnAnimationFinished()
    {
        Action handler = AnimationFinished;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnStartAttacking()
    {
        // Logs use the parent's name when the library has a parent, otherwise its own object's
        // name.
        if (debug)
        {
            Logger.Log(string.Format("{0} Animation event 'StartAttacking' was fired", transform.parent ? transform.parent.name : gameObject.name), LOG_TAG);
        }

        Action handler = StartAttacking;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnAttacking()
    {
        if (debug)
        {
            Logger.Log(string.Format("{0} Animation event 'Attacking' was fired", transform.parent ? transform.parent.name : gameObject.name), LOG_TAG);
        }

        Action handler = Attacking;
        if (handler != null)
        {
            handler();
        }
    }
}
