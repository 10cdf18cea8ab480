using System;
using System.Collections.Generic;
using Dranera.Troopers.Common.Simulation;

/// <summary>
/// The buffs on a battle soldier. An impact of a kind the soldier has no buff of yet puts a new
/// buff on; one of a kind it has stacks onto that buff. Discarding takes the impact off again, and
/// the buff goes when nothing is left stacked on it.
/// </summary>
public sealed class BattleSoldierBuffs : IBattleSoldierBuffs
{
    private readonly List<BattleSoldierBuff> buffs = new List<BattleSoldierBuff>();

    public event Action<BattleSoldierBuffAppliedEventArgs> BuffApplied;

    public event Action<BattleSoldierBuffUpdatedEventArgs> BuffUpdated;

    public event Action<BattleSoldierBuffDiscardedEventArgs> BuffDiscarded;

    /// <summary>
    /// Raised for every impact applied, after the buff events.
    /// </summary>
    public event Action<BuffStatImpact> ImpactApplied;

    /// <summary>
    /// Raised for every impact discarded, after the buff events.
    /// </summary>
    public event Action<BuffStatImpact> ImpactDiscarded;

    public void Apply(BuffStatImpact impact)
    {
        AssertUtils.NotNull(impact, "impact");

        var buff = Find(impact);
        if (buff == null)
        {
            buff = BattleSoldierBuff.Of(impact);
            buff.Stack(impact);
            buffs.Add(buff);
            Raise(BuffApplied, new BattleSoldierBuffAppliedEventArgs(buff));
        }
        else
        {
            buff.Stack(impact);
            Raise(BuffUpdated, new BattleSoldierBuffUpdatedEventArgs(buff));
        }

        Raise(ImpactApplied, impact);
    }

    /// <summary>
    /// An impact that is not on the soldier changes nothing.
    /// </summary>
    public void Discard(BuffStatImpact impact)
    {
        AssertUtils.NotNull(impact, "impact");

        var buff = Find(impact);
        if (buff == null || !buff.Unstack(impact))
        {
            return;
        }

        if (buff.StackCount == 0)
        {
            buffs.Remove(buff);
            Raise(BuffDiscarded, new BattleSoldierBuffDiscardedEventArgs(buff));
        }
        else
        {
            Raise(BuffUpdated, new BattleSoldierBuffUpdatedEventArgs(buff));
        }

        Raise(ImpactDiscarded, impact);
    }

    private static void Raise<T>(Action<T> handler, T args)
    {
        if (handler != null)
        {
            handler(args);
        }
    }

    private BattleSoldierBuff Find(BuffStatImpact impact)
    {
        return buffs.Find(buff => buff.IsOfKind(impact));
    }
}
