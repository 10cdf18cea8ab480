/*
 * Buff events for one soldier: applied, updated and discarded, each with its own args type.
 */
using System;

public interface IBattleSoldierBuffs
{
    event Action<BattleSoldierBuffAppliedEventArgs> BuffApplied;

    event Action<BattleSoldierBuffUpdatedEventArgs> BuffUpdated;

    event Action<BattleSoldierBuffDiscardedEventArgs> BuffDiscarded;
}
