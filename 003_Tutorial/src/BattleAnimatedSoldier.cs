/*
 * Drives one soldier's battle visuals: animation calls on animLibrary, sound effects, and movement
 * tweens through iTween. Deaths, attacks, instant karma and victory are built as sequences of
 * ExecutingAction (waits followed by callbacks) and handed to ExecuteAction. Hits, status effects
 * and teleports call animLibrary directly. Movement replaces any running "MoveTo" tween and drives
 * the animation speed each frame from a SpeedCalculator. It also records a MovementState, which
 * RestoreAvatarState uses to resume the matching loop. Listeners are told through events when
 * aiming starts, when the avatar's attack event fires, when a move or knockback ends, and on
 * Disappear.
 */
using System.Collections;
using Dranera.Unity;
using Dranera.Unity.BattleAssets;
using Dranera.Troopers;
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Common.Utils;
using UnityEngine;

public sealed class BattleAnimatedSoldier : FightingAnimatedSoldier
{
    /// <summary>
    /// MoveSoldier records this and SetDefaultIdleState clears it, so RestoreAvatarState can
    /// restart the forward, backward or idle animation.
    /// </summary>
    private enum MovementState
    {
        HoldPosition,
        MovingForward,
        MovingBackward
    }

    /// <summary>
    /// Object moved by the run and knockback tweens; Initialize sets it to this soldier's own
    /// GameObject, and Run reads its start position from it.
    /// </summary>
    private GameObject movementTarget;

    private MovementState currentMovementState;

    /// <summary>
    /// Replaced for every move or rotation using that tween's duration; MoveToUpdate asks it for
    /// the animation speed each frame.
    /// </summary>
    private SpeedCalculator speedCalculator;

    /// <summary>
    /// Seconds that StartAttack waits after raising StartTakingAim before it plays the attack
    /// animation.
    /// </summary>
    public float DelayBeforeAttack { get; set; }

    public BulletLauncher BulletLauncher { get; private set; }

    public event System.Action<BattleAnimatedSoldier> StartTakingAim;

    public event System.Action<BattleAnimatedSoldier> Attacking;

    public event System.Action<BattleAnimatedSoldier> MoveEnded;

    public event System.Action<BattleAnimatedSoldier> SoldierdDisappeared;

    public event System.Action<BattleAnimatedSoldier> KnockbackFinished;

    private void Start()
    {
        StartSteady();
    }

    /// <summary>
    /// Movement tweens act on this object itself, and the bullet launcher is taken from the avatar
    /// present once base initialization has run.
    /// </summary>
    public override void Initialize(DefaultIdleState defaultState)
    {
        base.Initialize(defaultState);

        movementTarget = gameObject;
        this.BulletLauncher = Avatar.BulletLauncher;
    }

    /// <summary>
    /// Moves the Attacking handler from the old avatar to the new one, so a replaced avatar no
    /// longer reaches this soldier and the handler is never subscribed twice. The checks use
    /// Unity's object truth test, which is false for a missing or destroyed avatar.
    /// </summary>
    public override void SetSoldierAvatar(SoldierAvatar avatar)
    {
        if (Avatar)
        {
            Avatar.AttackEvents.Attacking -= AttackEvents_Attacking;
        }

        base.SetSoldierAvatar(avatar);

        if (Avatar)
        {
            Avatar.AttackEvents.Attacking += AttackEvents_Attacking;
        }
    }

    public void Death()
    {
        ExecutingAction action = GetEasyDeathVisualizationAction();
        ExecuteAction(action);
    }

    public void SufferingDeath(WeaponAttackInfo weaponAttackInfo, DamageEffectName effectType, bool isCritical)
    {
        ExecutingAction action = GetSufferingDeathVisualizationAction(weaponAttackInfo, effectType, isCritical);
        ExecuteAction(action);
    }

    /// <summary>
    /// Critical hits add a sound. The hit animation starts at a random normalised time between 0
    /// and 1, so repeated hits do not look identical.
    /// </summary>
    public void Suffer(WeaponAttackInfo weaponAttackInfo, bool isCritical)
    {
        if (isCritical)
        {
            AudioController.PlayBattleSfx(AudioKeys.Battle.BattleSfx.Suffer, transform);
        }


        float animationTime = UnityEngine.Random.Range(0.0f, 1.0f);
        animLibrary.Suffer(weaponAttackInfo, animationTime);
    }

    public void SufferFromFatalAttack(WeaponAttackInfo weaponAttackInfo)
    {
        // An enemy soldier plays the PlayerTroopHunter sound and any other soldier plays
        // EnemyHunter; the easy death sequence makes the same choice.
        var sfxKey = (SoldierSpecializationUtils.IsEnemySoldier(Avatar.SoldierSpecialization)) ?
                     AudioKeys.Battle.BattleSfx.PlayerTroopHunter : AudioKeys.Battle.BattleSfx.EnemyHunter;
                                                                   
        AudioController.PlayBattleSfx(sfxKey, transform);

        animLibrary.SufferFromFatalAttack(weaponAttackInfo);
    }

    /// <summary>
    /// Listeners hear StartTakingAim at once, while the attack animation itself runs only after
    /// DelayBeforeAttack seconds.
    /// </summary>
    public void StartAttack()
    {
        OnStartTakingAim();
        ExecutingAction action = GetAttackVisualizationAction();
        ExecuteAction(action);
    }

    /// <summary>
    /// Unlike StartAttack, the secondary attack animation starts without the DelayBeforeAttack
    /// wait.
    /// </summary>
    public void StartSecondaryAttack()
    {
        OnStartTakingAim();
        animLibrary.SecondaryAttack();
    }

    public void FatalAttack(WeaponAttackInfo weaponAttackInfo)
    {
        animLibrary.FatalAttack();
    }

    public void Reload()
    {
        animLibrary.Reload();
    }

    /// <summary>
    /// Speed is speedFactor times 3 units per second along a straight path from movementTarget's
    /// current position to target; returns the move duration in seconds.
    /// </summary>
    public float Run(Vector3 target, bool forward = true, float speedFactor = 1.0f)
    {
        Vector3 start = movementTarget.transform.position;
        Vector3[] path = new[] { start, target };
        return MoveSoldier(path, speedFactor * 3, forward);
    }

    /// <summary>
    /// The caller's array is passed on as is, so MoveSoldier may overwrite its first point.
    /// </summary>
    public float Run(Vector3[] path, bool forward = true, float speedFactor = 1.0f)
    {
        return MoveSoldier(path, speedFactor * 3, forward);
    }

    /// <summary>
    /// Rotates at a linear pace over timeToRotate seconds and reuses MoveToUpdate, so during the
    /// turn the animation speed follows a fresh SpeedCalculator, as it does during a run.
    /// </summary>
    public void LookAt(Vector3 targetPosition, float timeToRotate)
    {
        Quaternion rotation = Quaternion.LookRotation(targetPosition - transform.position, Vector3.up);

        speedCalculator = new SpeedCalculator(timeToRotate);

        Hashtable iTweenOptions = new Hashtable();
        iTweenOptions.Add("rotation", rotation.eulerAngles);
        iTweenOptions.Add("time", timeToRotate);
        iTweenOptions.Add("easetype", iTween.EaseType.linear);
        iTweenOptions.Add("onupdate", "MoveToUpdate");
        iTweenOptions.Add("onupdatetarget", gameObject);
        iTween.RotateTo(gameObject, iTweenOptions);
    }

    public void BecomeBurned()
    {
        animLibrary.BecomeBurned();
    }

    public void StartStun()
    {
        animLibrary.StartStun();
    }

    public void StartWeakness()
    {
        animLibrary.StartWeakness();
    }

    public void TeleportationIn()
    {
        AudioController.PlayBattleSfx(AudioKeys.Battle.BattleSfx.Teleport, transform);
        animLibrary.TeleportationIn();
    }

    public void TeleportationOut()
    {
        AudioController.PlayBattleSfx(AudioKeys.Battle.BattleSfx.Teleport, transform);
        animLibrary.TeleportationOut();
    }

    /// <summary>
    /// Plays the knockback animation and slides the soldier from its current position to
    /// targetPosition over 0.7 seconds; KnockbackFinished follows through ThrowSoldier's timer.
    /// </summary>
    public void Knockback(Vector3 targetPosition)
    {
        animLibrary.Knockback();

        Vector3[] path = { transform.position, targetPosition };
        ThrowSoldier(path, 0.7f);
    }

    public void Provoke()
    {
        animLibrary.Provoke();
    }

    /// <summary>
    /// Soldier drops the weapon.
    /// </summary>
    public SoldierDetachableEquipment DropWeapon()
    {
        return Avatar.DropEquipment(SoldierDetachableEquipmentType.Weapon);
    }

    public void InstantKarma()
    {
        ExecutingAction action = GetInstantKarmaVisualizationAction();
        ExecuteAction(action);
    }

    public void Victory()
    {
        ExecutingAction action = GetVictoryVisualizationAction();
        ExecuteAction(action);
    }

    /// <summary>
    /// SetDefaultIdleState also resets the recorded movement to HoldPosition.
    /// </summary>
    private void StopMoving()
    {
        animLibrary.SetSpeed(0.0f);
        SetDefaultIdleState();
    }

    public void Disappear()
    {
        OnSoldierdDisappeared();
    }

    /// <summary>
    /// Replays the loop that matches the last recorded movement, so a soldier restored mid-run
    /// keeps its run animation instead of standing idle.
    /// </summary>
    protected override void RestoreAvatarState()
    {
        switch (currentMovementState)
        {
            case MovementState.HoldPosition:
                SetDefaultIdleState();
                break;
            case MovementState.MovingForward:
                animLibrary.MoveForward();
                break;
            case MovementState.MovingBackward:
                animLibrary.MoveBackward();
                break;
        }
    }

    /// <summary>
    /// Every return to idle clears the recorded movement, which keeps RestoreAvatarState from
    /// resuming a finished run.
    /// </summary>
    protected override void SetDefaultIdleState()
    {
        base.SetDefaultIdleState();
        currentMovementState = MovementState.HoldPosition;
    }

    private void LieDown()
    {
        animLibrary.LieDown();
    }

    private void InstantKarmaLieDown()
    {
        // The lie-down animation is scheduled 0.3 seconds later rather than played now.
        FunctionalityAction.ExecuteDelayed(() => animLibrary.InstantKarmaLieDown(), 0.3f);
    }

    /// <summary>
    /// iTween calls this when the "MoveTo" tween completes; it stops the run animation before
    /// listeners hear MoveEnded.
    /// </summary>
    private void MoveToFinished(bool isForward)
    {
        StopMoving();
        OnMoveEnded();
    }

    /// <summary>
    /// iTween calls this by name on every frame of a move or a LookAt rotation; Time.deltaTime
    /// advances the calculator.
    /// </summary>
    private void MoveToUpdate()
    {
        float currentSpeed = speedCalculator.CalculateSpeed(Time.deltaTime);
        animLibrary.SetSpeed(currentSpeed);
    }

    private void ThrowFinished()
    {
        OnThrowFinished(this);
    }

    private float MoveSoldier(Vector3[] path, float speed, bool isForwardMovement)
    {
        // Stopping any tween named "MoveTo" first lets a new run replace one that is still in
        // progress.
        iTween.StopByName(gameObject, "MoveTo");
        float pathLength = iTween.PathLength(path);
        // Duration is path length divided by speed. For example, a 6 unit path at speed 3
        // (speedFactor 1) lasts 2 seconds. It is measured before the first point may be moved
        // below.
        float duration = pathLength / speed;
        speedCalculator = new SpeedCalculator(duration);

        // When the path starts exactly where the soldier stands, its first point becomes the
        // midpoint of the first two points. For example, start (0,0,0) and target (4,0,0) give a
        // first point of (2,0,0). This writes into the caller's array.
        if (path[0] == transform.position)
        {
            path[0] = 0.5f * (path[0] + path[1]);
        }

        Hashtable iTweenOptions = new Hashtable();
        iTweenOptions.Add("name", "MoveTo");
        iTweenOptions.Add("path", path);
        // Only forward moves turn the soldier along the path; backward moves keep the current
        // facing.
        iTweenOptions.Add("orienttopath", isForwardMovement);
        iTweenOptions.Add("time", duration);
        iTweenOptions.Add("easetype", iTween.EaseType.easeInOutSine);
        iTweenOptions.Add("oncomplete", "MoveToFinished");
        iTweenOptions.Add("oncompleteparams", isForwardMovement);
        iTweenOptions.Add("oncompletetarget", gameObject);
        iTweenOptions.Add("onupdate", "MoveToUpdate");

        iTween.MoveTo(movementTarget, iTweenOptions);
        // The run animation and recorded state are set after the tween starts and match the
        // direction given.
        if (isForwardMovement)
        {
            animLibrary.MoveForward();
            currentMovementState = MovementState.MovingForward;
        }
        else
        {
            animLibrary.MoveBackward();
            currentMovementState = MovementState.MovingBackward;
        }

        return duration;
    }

    private void ThrowSoldier(Vector3[] path, float time)
    {
        // Stops only an earlier knockback; a running "MoveTo" tween is left alone by this name.
        iTween.StopByName(gameObject, "ThrowTo");

        Hashtable iTweenOptions = new Hashtable();
        iTweenOptions.Add("name", "ThrowTo");
        iTweenOptions.Add("path", path);
        iTweenOptions.Add("time", time);
        iTweenOptions.Add("easetype", iTween.EaseType.easeOutSine);
        iTween.MoveTo(movementTarget, iTweenOptions);

        // KnockbackFinished is raised by a fixed 1.1 second timer, not by tween completion, so
        // with Knockback's 0.7 second slide it comes 0.4 seconds after the slide ends.
        Invoke("ThrowFinished", 1.1f);
    }

    /// <summary>
    /// A damage effect decides the death animation whenever one is given; the weapon decides only
    /// when effectType is None.
    /// </summary>
    private void Death(WeaponName weaponName, DamageEffectName effectType)
    {
        if (effectType != DamageEffectName.None)
        {
            DeathFromEffect(effectType);
        }
        else
        {
            DeathFromWeapon(weaponName);
        }
    }

    private void DeathFromWeapon(WeaponName weaponName)
    {
        // These weapons end in the lie-down animation; every other weapon uses the easy death
        // sequence with its sound.
        switch (weaponName)
        {
            case WeaponName.MeleeKnife:
            case WeaponName.Bat:
            case WeaponName.GrenadeLemon:
            case WeaponName.GrenadeMolotov:
            case WeaponName.LauncherSingleRocket:
            case WeaponName.FreezeRay:
            case WeaponName.BadAlien:
            case WeaponName.Bottle:
                LieDown();
                break;
            default:
                Death();
                break;
        }
    }

    private void DeathFromEffect(DamageEffectName effectType)
    {
        // Every effect, listed or not, ends in the easy death sequence.
        switch (effectType)
        {
            case DamageEffectName.ArmoredSoldierQuickPower:
            case DamageEffectName.ArmoredSoldierBoost:
            case DamageEffectName.Barrier:
            case DamageEffectName.Burning:
            default:
                Death();
                break;
        }
    }

    /// <summary>
    /// Waits 0.1 seconds, then plays the death sound, chosen as in SufferFromFatalAttack, together
    /// with the death animation.
    /// </summary>
    private ExecutingAction GetEasyDeathVisualizationAction()
    {
        ExecutingAction[] actions =
        {
            new WaitForSecondsAction(0.1f),
            new FunctionalityAction(() =>
            {
                var sfxKey = (SoldierSpecializationUtils.IsEnemySoldier(Avatar.SoldierSpecialization)) ?
                             AudioKeys.Battle.BattleSfx.PlayerTroopHunter : AudioKeys.Battle.BattleSfx.EnemyHunter;

                AudioController.PlayBattleSfx(sfxKey, transform);
                animLibrary.Death();
            })
        };

        return ExecutingAction.CreateSequence(actions);
    }

    /// <summary>
    /// Suffering, when the weapon calls for it, runs before the death chosen by Death(weaponName,
    /// effectType).
    /// </summary>
    private ExecutingAction GetSufferingDeathVisualizationAction(
        WeaponAttackInfo weaponAttackInfo, DamageEffectName effectType, bool isCritical)
    {
        ExecutingAction sufferingAction = GetSufferingBeforeDeathAction(weaponAttackInfo, isCritical);

        FunctionalityAction deathAction =
            new FunctionalityAction(() => Death(weaponAttackInfo.WeaponName, effectType));

        return ExecutingAction.CreateSequence(new[] { sufferingAction, deathAction });
    }

    /// <summary>
    /// The hit animation starts at once and the death waits 60% of its duration; for example, a 1.0
    /// second suffering gives a 0.6 second wait. Weapons without suffering get
    /// ExecutingAction.Empty, so death follows immediately.
    /// </summary>
    private ExecutingAction GetSufferingBeforeDeathAction(WeaponAttackInfo weaponAttackInfo, bool isCritical)
    {
        if (WeaponProperties.IsSufferBeforeDeath(weaponAttackInfo))
        {
            var delayTime = animLibrary.GetSufferingDuration(weaponAttackInfo);

            WaitForSecondsAction waitorAction = new WaitForSecondsAction(delayTime * 0.6f);
            FunctionalityAction sufferAction = new FunctionalityAction(() => Suffer(weaponAttackInfo, isCritical));

            return ExecutingAction.CreateSequence(new ExecutingAction[] { sufferAction, waitorAction });
        }

        return ExecutingAction.Empty;
    }

    private ExecutingAction GetAttackVisualizationAction()
    {
        FunctionalityAction functionalityAction = new FunctionalityAction(() => { animLibrary.Attack(); });

        WaitForSecondsAction waitForSecondsAction = new WaitForSecondsAction(DelayBeforeAttack);

        return ExecutingAction.CreateSequence(new ExecutingAction[] { waitForSecondsAction, functionalityAction });
    }

    private ExecutingAction GetInstantKarmaVisualizationAction()
    {
        FunctionalityAction functionalityAction = new FunctionalityAction(() => { animLibrary.InstantKarma(); });

        WaitForSecondsAction waitForSecondsAction =
            new WaitForSecondsAction(0.2f);

        return ExecutingAction.CreateSequence(new ExecutingAction[] { waitForSecondsAction, functionalityAction });
    }

    private ExecutingAction GetVictoryVisualizationAction()
    {
        // A random delay of 0.2 to 1 second before the victory animation keeps soldiers from
        // celebrating in unison.
        float timeToWait = UnityEngine.Random.Range(0.2f, 1f);

        WaitForSecondsAction waitForSeconds = new WaitForSecondsAction(timeToWait);
        FunctionalityAction victoryAnimation = new FunctionalityAction(() => animLibrary.Victory());
        return ExecutingAction.CreateSequence(new ExecutingAction[] { waitForSeconds, victoryAnimation });
    }

    private void AttackEvents_Attacking()
    {
        OnAttacking();
    }

    /// <summary>
    /// Copying the delegate to a local keeps the null check and the call on the same handler list
    /// even if a listener unsubscribes in between; the other raisers follow the same pattern.
    /// </summary>
    private void OnAttacking()
    {
        var temp = Attacking;
        if (temp != null)
        {
            temp(this);
        }
    }

    private void OnMoveEnded()
    {
        var temp = MoveEnded;
        if (temp != null)
        {
            temp(this);
        }
    }

    private void OnStartTakingAim()
    {
        var temp = StartTakingAim;
        if (temp != null)
        {
            temp(this);
        }
    }

    private void OnSoldierdDisappeared()
    {
        var temp = SoldierdDisappeared;
        if (temp != null)
        {
            temp(this);
        }
    }

    /// <summary>
    /// Raised by the knockback timer and reported through the KnockbackFinished event.
    /// </summary>
    private void OnThrowFinished(BattleAnimatedSoldier battleAnimatedSoldier)
    {
        var temp = KnockbackFinished;
        if (temp != null)
        {
            temp(battleAnimatedSoldier);
        }
    }
}
