/*
 * Shows the player's fighting squad as soldier avatars in a row of scene slots, and reports which
 * slot holds a given soldier. A squad must be set through SetFightingSquad before ShowSoldiers is
 * called. ShowSoldiers rebuilds the avatars only when the squad's passports differ from those
 * already shown. It places the fighters centred in the row of slots ordered by Index, then passes
 * that ordered list to the rearrangement controller so the slots can be dragged. Selecting an
 * occupied slot raises SoldierSelected with that slot's disposition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Generals;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Common.Unification;
using Dranera.Troopers.Common.Utils;

public sealed class PlayerFightersSlotsController : ISoldiersDispositionController
{
    private readonly List<ControlledSoldierSlot> soldierSlots;
    private readonly SoldierRearrangementController rearrangementController;

    /// <summary>
    /// Null until SetFightingSquad runs. SoldiersLine copes with null by returning an empty line,
    /// while ShowSoldiers asserts that it is set.
    /// </summary>
    private IPlayerFightingSquad fightingSquad;

    public PlayerFightersSlotsController(IEnumerable<ControlledSoldierSlot> soldierSlots, SoldierRearrangementController rearrangementController)
    {
        // The slots are copied into a private list, and each slot is subscribed once, for the
        // lifetime of this controller.
        this.soldierSlots = new List<ControlledSoldierSlot>(soldierSlots);
        this.rearrangementController = rearrangementController;
        foreach (ControlledSoldierSlot slot in this.soldierSlots)
        {
            slot.Selected += Slot_Selected;
        }
    }

    public event Action<SoldierDispositionInfo> SoldierSelected;

    public IList<ISoldierPassport> SoldiersLine
    {
        get
        {
            if (fightingSquad != null)
            {
                // The line follows the squad's fighter order, not the order of the slots.
                var fighters = fightingSquad.GetFighters();
                var soldiers = new List<ISoldierPassport>(fighters.Count);
                foreach(var fighter in fighters)
                {
                    soldiers.Add(fighter.Passport);
                }
                return soldiers;
            }
            else
            {
                return new ISoldierPassport[0];
            }
        }
    }

    public SoldierDispositionInfo GetSoldierDisposition(ISoldierPassport soldierPassport)
    {
        foreach (var slot in soldierSlots)
        {
            // IsEmpty is checked before SoldierView is read, and soldiers are matched by Id. The
            // method returns null when no shown soldier has that Id.
            if (!slot.IsEmpty && slot.SoldierView.Soldier.Id == soldierPassport.Id)
            {
                return slot.DispositionInfo;
            }
        }
        return null;
    }

    public void SetFightingSquad(IPlayerFightingSquad fightingSquad)
    {
        AssertUtils.NotNull(fightingSquad, "fightingSquad");
        this.fightingSquad = fightingSquad;
    }

    public void ShowSoldiers()
    {
        AssertUtils.NotNull(fightingSquad, "fightingSquad");
        var fighters = fightingSquad.GetFighters();
        var newFightersPassports = fighters.Select(fighter => fighter.Passport);
        var currentAvatarsPassports = GetCurrentAvatarsPassports();
        // When the passports match, the current avatars are kept and nothing is rebuilt. Otherwise
        // every slot is cleared first, so no old avatar is left beside the new ones.
        if (!newFightersPassports.IsSameCollection(currentAvatarsPassports))
        {
            HideSoldiers();
            ShowAvatars(fighters);
        }
    }

    public void HideSoldiers()
    {
        foreach (var slot in soldierSlots)
        {
            if (!slot.IsEmpty)
            {
                slot.RemoveSoldier();
            }
        }
    }

    private IList<ISoldierPassport> GetCurrentAvatarsPassports()
    {
        var currentAvatarsPassports = new List<ISoldierPassport>(soldierSlots.Count);
        foreach (var slot in soldierSlots)
        {
            if (!slot.IsEmpty)
            {
                ISoldierPassport soldierPassport = slot.SoldierView.Soldier;
                currentAvatarsPassports.Add(soldierPassport);
            }
        }
        return currentAvatarsPassports;
    }

    private void ShowAvatars(IList<IPlayerSoldier> fighters)
    {
        // The slots are sorted by SlotSettings.Index because GetSlot addresses them by Index, and
        // the rearrangement controller receives this same order.
        var fightingSquadSlots = soldierSlots.OrderBy(slot => slot.SlotSettings.Index).ToList();
        foreach (var fighter in fighters)
        {
            // IndexOf does a linear search, so it finds the fighter's position in the list for
            // each fighter in turn.
            SoldierSlot soldierPose = GetSlot(fightingSquadSlots, fighters.IndexOf(fighter), fighters.Count);
            var soldierAvatar = GetAvatar(fighter);
            soldierPose.PlaceSoldier(soldierAvatar);
        }
        // This is called again after every rebuild, so the rearrangement controller always holds
        // the current slots.
        rearrangementController.Setup(fightingSquadSlots);
    }

    private PlayerAnimatedSoldierView GetAvatar(IPlayerSoldier soldier)
    {
        WeaponName currentWeapon = SkillUtils.GetWeaponBySkill(soldier.Skills.Weapon.Name);
        // The cast throws InvalidCastException if the soldier is not a PlayerSoldier.
        return SoldierAssembler.CreateFightingSoldier((PlayerSoldier)soldier, currentWeapon);
    }

    private SoldierSlot GetSlot(List<ControlledSoldierSlot> fightingSquadSlots, int fighterIndex, int fightersCount)
    {
        // This centres the fighters among the slots. With 5 slots and 3 fighters the offset is (5
        // - 3 + 1) / 2 = 1, giving Index values 1, 2 and 3. With 2 fighters it is 4 / 2 = 2,
        // giving 2 and 3.
        int slotIndex = (fightingSquadSlots.Count - fightersCount + 1) / 2 + fighterIndex;
        // Find returns null when no slot carries the computed Index.
        var result = fightingSquadSlots.Find(s => s.SlotSettings.Index == slotIndex);
        return result;
    }

    private void Slot_Selected(SoldierSlot slot)
    {
        // Clicks on empty slots are ignored, so listeners only ever receive an occupied slot's
        // disposition.
        if (!slot.IsEmpty)
        {
            OnSoldierSelected(slot.DispositionInfo);
        }
    }

    private void OnSoldierSelected(SoldierDispositionInfo slot)
    {
        if (SoldierSelected != null)
        {
            SoldierSelected(slot);
        }
    }
}
