using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Simulation;

/// <summary>
/// A squad in a battle: its soldiers, their health added up, and the player's orders for the next
/// wave (each soldier's target and the air strike's target).
/// </summary>
public sealed class BattleSquad : IBattleSquad
{
    private BattleSoldier[] soldiers;

    public BattleSquad(IEnumerable<BattleSoldierInfo> soldierInfos, Camp camp, string name)
    {
        AssertUtils.NotNull(soldierInfos, "soldierInfos");

        Camp = camp;
        Name = name;
        soldiers = new BattleSoldier[0];
        Update(soldierInfos.ToList());
    }

    public event Action<IBattleSquad> HealthChanged;

    public event Action<BattleSoldier> SoldierKilled;

    public string Name { get; private set; }

    public Camp Camp { get; private set; }

    public BattleSoldier[] Soldiers
    {
        get { return soldiers; }
    }

    public List<BattleSoldier> AliveSoldiers
    {
        get { return soldiers.Where(soldier => soldier.LifeMeasurements.HealthRecords.IsAlive).ToList(); }
    }

    public int Health
    {
        get { return soldiers.Sum(soldier => soldier.LifeMeasurements.HealthRecords.Health); }
    }

    public int MaxHealth
    {
        get { return soldiers.Sum(soldier => soldier.LifeMeasurements.HealthRecords.MaxHealth); }
    }

    public bool IsDefeated
    {
        get { return soldiers.All(soldier => !soldier.LifeMeasurements.HealthRecords.IsAlive); }
    }

    /// <summary>
    /// The enemy that the squad's air strike is aimed at; null for none.
    /// </summary>
    public SoldierIdentity AirStrikeTarget { get; set; }

    /// <summary>
    /// Sets the squad up from its soldiers' data: a soldier already in the squad keeps its object
    /// and takes the new data, a new one joins, one missing from the data leaves.
    /// </summary>
    public void Update(List<BattleSoldierInfo> soldierInfos)
    {
        AssertUtils.NotNull(soldierInfos, "soldierInfos");
        AssertUtils.IsValidArg(soldierInfos.All(info => info.Identity.Camp == Camp), "soldierInfos");

        var updated = new BattleSoldier[soldierInfos.Count];
        for (int i = 0; i < soldierInfos.Count; i++)
        {
            var info = soldierInfos[i];
            var soldier = soldiers.FirstOrDefault(item => item.Identity == info.Identity);
            if (soldier == null)
            {
                soldier = new BattleSoldier(info, new SimulationConfiguration().ActionPointsAmountPerRound);
                Subscribe(soldier);
            }
            else
            {
                soldier.Update(info);
            }

            updated[i] = soldier;
        }

        foreach (var soldier in soldiers.Where(item => !updated.Contains(item)))
        {
            Unsubscribe(soldier);
        }

        soldiers = updated;
        OnHealthChanged();
    }

    /// <summary>
    /// Drops the soldiers' targets and the air strike's target.
    /// </summary>
    public void ResetTargets()
    {
        foreach (var soldier in soldiers)
        {
            soldier.TargetVictim = null;
        }

        AirStrikeTarget = null;
    }

    private void Subscribe(BattleSoldier soldier)
    {
        soldier.LifeMeasurements.HealthRecords.HealthChanged += Soldier_HealthChanged;
        soldier.LifeMeasurements.MaxHealthUpdated += Soldier_MaxHealthUpdated;
        soldier.LifeMeasurements.HealthRecords.Killed += () => OnSoldierKilled(soldier);
    }

    private void Unsubscribe(BattleSoldier soldier)
    {
        soldier.LifeMeasurements.HealthRecords.HealthChanged -= Soldier_HealthChanged;
        soldier.LifeMeasurements.MaxHealthUpdated -= Soldier_MaxHealthUpdated;
    }

    private void Soldier_HealthChanged(int delta)
    {
        OnHealthChanged();
    }

    private void Soldier_MaxHealthUpdated(BattleSoldierMaxHealthUpdatedEventArgs e)
    {
        OnHealthChanged();
    }

    private void OnHealthChanged()
    {
        var handler = HealthChanged;
        if (handler != null)
        {
            handler(this);
        }
    }

    private void OnSoldierKilled(BattleSoldier soldier)
    {
        // A soldier that has left the squad no longer reports.
        if (!soldiers.Contains(soldier))
        {
            return;
        }

        var handler = SoldierKilled;
        if (handler != null)
        {
            handler(soldier);
        }
    }
}
