using System;

using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Common.Utils;

using UnityEngine;

/// <summary>
/// Define entrant soldier slot.
/// Contain basic information about soldier disposition.
/// </summary>
public class OpponentSoldierSlot : MonoBehaviour
{
    [SerializeField]
    private Transform soldierPivot;

    [SerializeField]
    private Transform cameraPivot;

    [SerializeField]
    private TapInteractiveObject interactiveObject;

    private ISoldier soldier;
    private SoldierAvatar avatar;

    /// <summary>
    /// Occurs when solider selected.
    /// </summary>
    public event Action<SoldierDispositionInfo> SoldierSelected;

    /// <summary>
    /// Gets soldier on this slot.
    /// </summary>
    public ISoldier Soldier
    {
        get
        {
            return soldier;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this slot is taken.
    /// </summary>
    public bool IsTaken
    {
        get
        {
            return soldier != null;
        }
    }

    /// <summary>
    /// Gets camera pivot of this slot.
    /// </summary>
    public Transform CameraPivot
    {
        get
        {
            return cameraPivot;
        }
    }

    private void Awake()
    {
        interactiveObject.Tap += InteractiveObject_Tap;
    }

    /// <summary>
    /// Set soldier to slot.
    /// </summary>
    public void SetSoldier(ISoldier soldier)
    {
        // The previous avatar is not destroyed here; callers remove the soldier first.
        this.soldier = soldier;
        avatar = CreateSoldierAvatarUnderPivot(soldier);
    }

    /// <summary>
    /// Remove soldier from slot.
    /// </summary>
    public void RemoveSoldier()
    {
        // Calling this on an empty slot does nothing.
        if (IsTaken)
        {
            Destroy(avatar.gameObject);

            soldier = null;
            avatar = null;
        }
    }

    /// <summary>
    /// Gets soldier disposition info.
    /// </summary>
    public SoldierDispositionInfo GetDispositionInfo()
    {
        // Pivot states are read at the time of the call, so the returned info reflects the current
        // transforms.
        var soldierPivotInfo = new PivotInfo(soldierPivot);
        var cameraPivotInfo = new PivotInfo(cameraPivot);

        var info = new SoldierDispositionInfo(soldier.Passport, soldierPivotInfo, cameraPivotInfo);
        return info;
    }

    private SoldierAvatar CreateSoldierAvatarUnderPivot(ISoldier soldier)
    {
        var weapon = SkillUtils.GetWeaponBySkill(soldier.Skills.Weapon.Name);
        avatar = SoldierAssembler.CreateSoldierAvatarWithWeapon(weapon, soldier.Passport.Signature, soldier.Progress.Rank);
        avatar.transform.parent = soldierPivot;
        avatar.transform.Reset();
        return avatar;
    }

    private void InteractiveObject_Tap(ObjectInteractionEventArgs args)
    {
        // Taps on empty slots are ignored.
        if (IsTaken)
        {
            OnSoldierSelected();
        }
    }

    private void OnSoldierSelected()
    {
        if (SoldierSelected != null)
        {
            SoldierSelected(GetDispositionInfo());
        }
    }
}
