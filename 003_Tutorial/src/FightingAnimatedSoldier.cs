/*
 * Extends AnimatedSoldier with a weapon swap and a stored default idle. ChangeWeapon builds an
 * action sequence that hides the weapon, replaces the avatar object with one assembled for the new
 * weapon and rank, and reveals it. The same sequence then lets subclasses restore state, clears
 * the pending action and raises ChangeWeaponEnded. Initialize stores the idle choice and is
 * reapplied to every new avatar. SetSoldierAvatar moves the AnimationFinished subscription from
 * the old avatar's anim library to the new one, re-raising it with this soldier as sender.
 */
using System;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Common.Utils;
using Dranera.Unity;

public class FightingAnimatedSoldier : AnimatedSoldier
{
    public enum DefaultIdleState
    {
        Ready,
        Steady
    }

    private ExecutingAction changeWeaponAction;
    private DefaultIdleState defaultIdleState;

    public event Action<FightingAnimatedSoldier> AnimationFinished;
    public event Action<FightingAnimatedSoldier> ChangeWeaponEnded;
    public event Action AvatarChanged;

    public WeaponName CurrentWeapon
    {
        get { return Avatar.Weapon; }
    }

    public virtual void Initialize(DefaultIdleState defaultState)
    {
        defaultIdleState = defaultState;
        SetDefaultIdleState();
    }

    public void LevitateStart()
    {
        animLibrary.StartLevitate();
    }

    public void EndLevitate()
    {
        animLibrary.EndLevitate();
    }

    public void Jump()
    {
        animLibrary.Jump();
    }

    /// <summary>
    /// A swap still in progress is broken off before the new one starts, so only the latest request
    /// is applied; changeWeaponAction stays set until the sequence's ResetWeaponChange step runs.
    /// </summary>
    public virtual void ChangeWeapon(WeaponName weapon, SoldierRank soldierRank = SoldierRank.Private)
    {
        if (changeWeaponAction != null)
        {
            changeWeaponAction.Break();
        }

        changeWeaponAction = GetChangeWeaponActionsSequence(weapon, soldierRank);
        ExecuteAction(changeWeaponAction);
    }

    public void StartIdle()
    {
        animLibrary.StartIdle();
    }

    public void StartSteady()
    {
        animLibrary.StartSteady();
    }

    /// <summary>
    /// Unsubscribing before the base swap stops the discarded avatar's library from raising
    /// AnimationFinished through this soldier; the Unity object check skips either step when there
    /// is no avatar.
    /// </summary>
    public override void SetSoldierAvatar(SoldierAvatar avatar)
    {
        if (Avatar)
        {
            Avatar.AnimLibrary.AnimationFinished -= AnimLibrary_AnimationFinished;
        }

        base.SetSoldierAvatar(avatar);

        if (Avatar)
        {
            Avatar.AnimLibrary.AnimationFinished += AnimLibrary_AnimationFinished;
        }
    }

    protected virtual void RestoreAvatarState()
    {
    }

    /// <summary>
    /// Any value outside the two enum members falls back to the Ready idle.
    /// </summary>
    protected virtual void SetDefaultIdleState()
    {
        switch (defaultIdleState)
        {
            case DefaultIdleState.Ready:
                StartIdle();
                break;
            case DefaultIdleState.Steady:
                StartSteady();
                break;
            default:
                StartIdle();
                break;
        }
    }

    /// <summary>
    /// The avatar swap sits between hide and reveal, so it happens while the weapon is put away;
    /// ChangeWeaponEnded is the last step listed.
    /// </summary>
    private ExecutingAction GetChangeWeaponActionsSequence(WeaponName weapon, SoldierRank soldierRank)
    {
        var actions = new ExecutingAction[]
                          {
                              new HideWeaponAction(this),
                              new FunctionalityAction(() => ChangeAvatarByWeapon(weapon, soldierRank)),
                              new RevealWeaponAction(this), 
                              new FunctionalityAction(RestoreAvatarState), 
                              new FunctionalityAction(ResetWeaponChange),
                              new FunctionalityAction(OnChangeWeaponEnded)
                          };

        return ExecutingAction.CreateSequence(actions);
    }

    /// <summary>
    /// The old avatar is captured first because SetSoldierAvatar replaces Avatar. The new one is
    /// built from the old signature, parented here with identity local transform and right slot,
    /// and given the old layer throughout. It is then installed and set to the stored idle before
    /// the old object is destroyed.
    /// </summary>
    private void ChangeAvatarByWeapon(WeaponName weapon, SoldierRank soldierRank)
    {
        SoldierAvatar oldAvatar = Avatar;
        UnityEngine.Transform oldTransform = Avatar.transform;

        SoldierAvatar newAvatar = SoldierAssembler.CreateSoldierAvatarWithWeapon(weapon, oldAvatar.SoldierSignature, soldierRank);
        newAvatar.transform.parent = transform;
        oldTransform.name = newAvatar.name;
        newAvatar.transform.localPosition = UnityEngine.Vector3.zero;
        newAvatar.transform.localRotation = UnityEngine.Quaternion.identity;
        newAvatar.transform.localScale = UnityEngine.Vector3.one;
        newAvatar.RightSlot.localPosition = UnityEngine.Vector3.zero;
        newAvatar.RightSlot.localRotation = UnityEngine.Quaternion.identity;

        newAvatar.transform.SetLayerRecursively(oldAvatar.gameObject.layer);

        SetSoldierAvatar(newAvatar);

        OnAvatarChanged();

        Initialize(defaultIdleState);

        Destroy(oldTransform.gameObject);
    }

    private void ResetWeaponChange()
    {
        changeWeaponAction = null;
    }

    private void AnimLibrary_AnimationFinished()
    {
        OnAnimationFinished();
    }

    private void OnAvatarChanged()
    {
        Action handler = AvatarChanged;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnChangeWeaponEnded()
    {
        Action<FightingAnimatedSoldier> handler = ChangeWeaponEnded;
        if (handler != null)
        {
            handler(this);
        }
    }

    private void OnAnimationFinished()
    {
        Action<FightingAnimatedSoldier> handler = AnimationFinished;
        if (handler != null)
        {
            handler(this);
        }
    }
}
