using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Simulation;

/// <summary>
/// One kind of buff on a battle soldier: the stat it acts on, whether it helps or hurts, and how
/// long it lasts. Buffs of the same kind stack: the buff keeps every impact applied to it.
/// </summary>
public sealed class BattleSoldierBuff
{
    private readonly List<BuffStatImpact> impacts = new List<BuffStatImpact>();

    public BattleSoldierBuff(BuffStat effect, bool isPositive, BuffType buffType)
    {
        Effect = effect;
        IsPositive = isPositive;
        BuffType = buffType;
    }

    public BuffStat Effect { get; private set; }

    public bool IsPositive { get; private set; }

    public BuffType BuffType { get; private set; }

    /// <summary>
    /// How many impacts of this kind are on the soldier.
    /// </summary>
    public int StackCount
    {
        get { return impacts.Count; }
    }

    public static BattleSoldierBuff Of(BuffStatImpact impact)
    {
        AssertUtils.NotNull(impact, "impact");

        return new BattleSoldierBuff(impact.BuffStat, impact.IsPositive, impact.BuffType);
    }

    public bool IsOfKind(BuffStatImpact impact)
    {
        return impact.BuffStat == Effect && impact.IsPositive == IsPositive && impact.BuffType == BuffType;
    }

    public void Stack(BuffStatImpact impact)
    {
        impacts.Add(impact);
    }

    /// <summary>
    /// Takes off an impact of equal amount; false when none is stacked.
    /// </summary>
    public bool Unstack(BuffStatImpact impact)
    {
        var stacked = impacts.FirstOrDefault(item => item == impact) ?? impacts.FirstOrDefault(item => item.Amount == impact.Amount);
        return stacked != null && impacts.Remove(stacked);
    }
}
