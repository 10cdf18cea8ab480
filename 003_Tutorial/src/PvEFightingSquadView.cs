/*
 * Marks the squad slots beyond the current capacity as locked, showing the player level each one
 * needs. Once the slots have appeared, it plays an unlock animation on the slots gained since the
 * capacity last stored in player prefs.
 */
using System.Collections.Generic;

public sealed class PvEFightingSquadView : FightingSquadView
{
  private readonly GameConfigProvider config = new GameConfigProvider();

  protected override void SetupSlots(IList<SquadTrooperView> trooperViews)
  {
    base.SetupSlots(trooperViews);

    for (int i = 0; i < squadSlots.Length; i++)
    {
      var slot = squadSlots[i];
      // Slot indexes are zero-based. With capacity 3, slots 0–2 are open and slot 3 is locked with
      // the level needed for capacity 4 (i + 1).
      bool isLocked = i >= fightingSquad.Capacity;

      if (isLocked)
      {
        int capacityPlayerLevelRequirement = config.PvEConfiguration.GetPlayerLevelForFightingSquadCapacity(i + 1);
        slot.InitializeLocked(capacityPlayerLevelRequirement);
      }
    }
  }

  protected override void SlotsApeared()
  {
    base.SlotsApeared();
    ShowNewSlots();
  }

  private void ShowNewSlots()
  {
    // Defaults to 1 when no capacity has been stored yet.
    var lastCapcity = AuthorizedPlayerPrefs.GetInt("FightingSquadLastCapacity", 1);
    var newCapacity = fightingSquad.Capacity;

    if (newCapacity > lastCapcity)
    {
      // For example, a last capacity of 2 and a new capacity of 4 animate slots 2 and 3.
      for (int i = lastCapcity; i < newCapacity; i++)
      {
        var slot = squadSlots[i];
        slot.ShowUnlockAnimation();
      }
    }

    // Stored on every call, so a lower capacity is also recorded and the same slots are not
    // animated again.
    AuthorizedPlayerPrefs.SetInt("FightingSquadLastCapacity", newCapacity);
  }
}
