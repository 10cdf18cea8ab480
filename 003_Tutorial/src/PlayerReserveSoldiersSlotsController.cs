/*
 * Keeps the player's reserve soldiers in a fixed set of scene slots, filled from the army.
 * ShowSoldiers drops avatars of soldiers that have left the army. It then fills the free, unlocked
 * reserve slots by priority, most recently used soldiers first. GetSoldierDisposition records each
 * request in a usage store. When the requested soldier is not on screen, it swaps that soldier in
 * place of the least recently used one, so the store's timestamps decide which avatars stay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Generals;
using Dranera.Troopers.Command.ServerClient.Misc;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Unification;
using UnityEngine;

public sealed class PlayerReserveSoldiersSlotsController : ISoldiersDispositionController
{
    private readonly List<SoldierSlot> soldierSlots;
    private readonly IArmy army;
    private readonly ReserveSoldierSlotsUsageStorage reserveSoldierSlotsUsageStorage;

    public PlayerReserveSoldiersSlotsController(IEnumerable<SoldierSlot> soldierSlots, IArmy army)
    {
        this.soldierSlots = new List<SoldierSlot>(soldierSlots);
        this.army = army;
        // Each controller owns its own usage store. GetSoldierDisposition writes to it, and both
        // eviction and filling read from it.
        this.reserveSoldierSlotsUsageStorage = new ReserveSoldierSlotsUsageStorage();

        foreach (SoldierSlot slot in this.soldierSlots)
        {
            slot.Selected += Slot_Selected;
        }
    }

    public event Action<SoldierDispositionInfo> SoldierSelected;

    public IList<ISoldierPassport> SoldiersLine
    {
        get
        {
            var soldiers = new List<ISoldierPassport>(soldierSlots.Count);
            foreach (var slot in soldierSlots)
            {
                if (!slot.IsEmpty)
                {
                    // Slots are read in list order and empty ones are skipped, so the line may be
                    // shorter than the slot count.
                    soldiers.Add(slot.SoldierView.Soldier);
                }
            }
            return soldiers;
        }
    }

    public SoldierDispositionInfo GetSoldierDisposition(ISoldierPassport soldierPassport)
    {
        // The request is recorded before the search, so it counts as a use whether or not the
        // soldier is already shown.
        reserveSoldierSlotsUsageStorage.UseSoldier(soldierPassport);
        foreach (var slot in soldierSlots)
        {
            if (!slot.IsEmpty && slot.SoldierView.Soldier.Id == soldierPassport.Id)
            {
                return slot.DispositionInfo;
            }
        }

        // Replacement case: the shown soldier with the smallest usage timestamp is evicted. If
        // shown soldiers A and B have timestamps 3 and 7, A's slot gets the new avatar. First
        // throws when no slot is occupied.
        var soldiersOnScreen = soldierSlots.Where(s => !s.IsEmpty).Select(s => s.SoldierView.Soldier);
        var oldUsage = soldiersOnScreen.OrderBy(s => reserveSoldierSlotsUsageStorage.GetSoldierUsageTimestamp(s.Id)).First();
        var oldSlot = soldierSlots.First(slot => !slot.IsEmpty && slot.SoldierView.Soldier == oldUsage);
        // The new avatar is built from the army's soldier found by signature, not from the
        // passport passed in.
        PlayerSoldier player = army.GetSoldier(soldierPassport.Signature);
        oldSlot.RemoveSoldier();
        oldSlot.PlaceSoldier(SoldierAssembler.CreateAnimatedSoldier(player));
        return oldSlot.DispositionInfo;
    }

    public void ShowSoldiers()
    {
        UpdateSlots();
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

    public void DebugFillAll()
    {
        foreach (var slot in soldierSlots)
        {
            // A new avatar of the army's first soldier is placed into every slot, without first
            // removing what is already there.
            slot.PlaceSoldier(SoldierAssembler.CreateAnimatedSoldier(army.GetSoldiers().First()));
        }
    }

    private void UpdateSlots()
    {
        // Only ReserveSoldierSlot instances take part, highest Priority first. The query is
        // deferred, so each later enumeration sees the slots' current state, including the
        // removals just below.
        var priorityGroupSlots = soldierSlots.OfType<ReserveSoldierSlot>().OrderByDescending(slot => slot.SlotSettings.Priority);
        foreach (var slot in priorityGroupSlots)
        {
            if (!slot.IsEmpty && !army.HasSoldier(slot.SoldierView.Soldier.Signature))
            {
                slot.RemoveSoldier();
            }
        }

        // This is also deferred. The Contains inside the army filter re-reads the slots for each
        // candidate soldier, and ToList fixes the result before any soldier is placed.
        var soldiersInSlots = priorityGroupSlots.Where(s => !s.IsEmpty).Select(s => s.SoldierView.Soldier.Signature);
        // Sorted newest timestamp first, so the most recently used soldiers win the highest
        // priority slots. Soldiers left over once the free slots run out are simply not shown.
        var orderedAbilableMinions = army.GetSoldiers(s => !soldiersInSlots.Contains(s.Passport.Signature)).OrderByDescending(s => reserveSoldierSlotsUsageStorage.GetSoldierUsageTimestamp(s.Passport.Id)).ToList();

        foreach (var soldier in orderedAbilableMinions)
        {
            var emptySlot = priorityGroupSlots.FirstOrDefault(slot => slot.IsEmpty && !slot.IsLocked);
            // The test is false when no empty, unlocked slot is left.
            if (emptySlot)
            {
                emptySlot.PlaceSoldier(SoldierAssembler.CreateAnimatedSoldier(soldier));
            }
        }
    }

    private void Slot_Selected(SoldierSlot slot)
    {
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
