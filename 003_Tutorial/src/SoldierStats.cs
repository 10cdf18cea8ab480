/*
 * Base for soldier stats: subclasses give the base values, and this class applies cached bonus
 * sums gathered from bonus providers to produce the Full values. The sums are computed once in the
 * constructor. They are recomputed whenever a general stats provider raises StatsBonusChanged,
 * after which this object raises its own StatsBonusChanged. Since it is itself a provider of both
 * bonus kinds, it can feed another stats object.
 */
using System;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Utils;

public abstract class SoldierStats : ISoldierStats, ISoldierStatsBonusProvider, ISoldierAttackStatsBonusProvider
{
    public event Action StatsBonusChanged;

    private readonly ISoldierStatsBonusProvider[] statsBonusProviders;
    private readonly ISoldierAttackStatsBonusProvider[] attackStatsBonusProviders;
    private SoldierStatsImpact soldierStatsBonus;
    private AttackStatsImpact attackStatsBonus;

    protected SoldierStats(ISoldierStatsBonusProvider[] statsBonusProviders, ISoldierAttackStatsBonusProvider[] attackStatsBonusProviders)
    {
        this.statsBonusProviders = statsBonusProviders;
        this.attackStatsBonusProviders = attackStatsBonusProviders;
        soldierStatsBonus = CalculateSoldierStatsBonus();
        attackStatsBonus = CalculateAttackStatsBonus();
        // Only general stats providers are subscribed; the attack bonus is recomputed when one of
        // them signals a change.
        foreach (var item in statsBonusProviders)
        {
            item.StatsBonusChanged += StatsBonusProvider_StatsBonusChanged;
        }
    }

    public abstract int Attack { get; }

    public abstract int Defense { get; }

    public abstract int MaxHealth { get; }

    public abstract int Dodge { get; }

    public abstract int Speed { get; }

    public int AttackFull
    {
        get { return GetStatValueFull(SoldierStat.Attack); }
    }

    public int DefenseFull
    {
        get { return GetStatValueFull(SoldierStat.Defense); }
    }

    public int MaxHealthFull
    {
        get { return GetStatValueFull(SoldierStat.MaxHealth); }
    }

    public int DodgeFull
    {
        get { return GetStatValueFull(SoldierStat.Dodge); }
    }

    public int SpeedFull
    {
        get { return GetStatValueFull(SoldierStat.Speed); }
    }

    /// <summary>
    /// Applies the summed impact for the stat to its base value, e.g. AttackFull is the Attack
    /// bonus applied to the Attack property.
    /// </summary>
    public int GetStatValueFull(SoldierStat stat)
    {
        return soldierStatsBonus[stat].Apply(GetStatValue(stat));
    }

    public SoldierStatsImpact GetSoldierStatsBonus()
    {
        return soldierStatsBonus;
    }

    public AttackStatsImpact GetAttackStatsBonus()
    {
        return attackStatsBonus;
    }

    private int GetStatValue(SoldierStat parameter)
    {
        switch (parameter)
        {
            case SoldierStat.MaxHealth:
                return MaxHealth;
            case SoldierStat.Attack:
                return Attack;
            case SoldierStat.Defense:
                return Defense;
            case SoldierStat.Speed:
                return Speed;
            case SoldierStat.Dodge:
                return Dodge;
            default:
                // An unknown stat logs an error and counts as base 0, so its Full value is the
                // bonus applied to 0.
                Logger.LogError(string.Format("There is no basic soldier's parameter {0}", parameter), "UNGROUPED");
                return 0;
        }
    }

    private SoldierStatsImpact CalculateSoldierStatsBonus()
    {
        return statsBonusProviders.Sum(item => item.GetSoldierStatsBonus());
    }

    private AttackStatsImpact CalculateAttackStatsBonus()
    {
        return attackStatsBonusProviders.Sum(item => item.GetAttackStatsBonus());
    }

    /// <summary>
    /// Both sums are refreshed before the event fires, so handlers read current values.
    /// </summary>
    private void UpdateStatsBonus()
    {
        soldierStatsBonus = CalculateSoldierStatsBonus();
        attackStatsBonus = CalculateAttackStatsBonus();
        OnStatsBonusChanged();
    }

    private void StatsBonusProvider_StatsBonusChanged()
    {
        UpdateStatsBonus();
    }

    private void OnStatsBonusChanged()
    {
        var handler = StatsBonusChanged;
        if (handler != null)
        {
            handler();
        }
    }
}
