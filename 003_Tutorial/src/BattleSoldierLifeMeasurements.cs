using System;

/// <summary>
/// A battle soldier's life: its health records, and the heal, reanimation and changes of maximum
/// health that act on them.
/// </summary>
public sealed class BattleSoldierLifeMeasurements : IBattleSoldierHealthModifier
{
    public BattleSoldierLifeMeasurements(int health, int maxHealth)
    {
        HealthRecords = new BattleSoldierHealthRecords(health, maxHealth);
    }

    public event Action<BattleSoldierMaxHealthUpdatedEventArgs> MaxHealthUpdated;

    public BattleSoldierHealthRecords HealthRecords { get; private set; }

    /// <summary>
    /// Heals a living soldier to its maximum health.
    /// </summary>
    public void Heal()
    {
        HealthRecords.Health = HealthRecords.MaxHealth;
    }

    public void Reanimate()
    {
        HealthRecords.Reanimate();
    }

    /// <summary>
    /// Raises (or, with a negative delta, lowers) the maximum health; health above the new maximum
    /// is cut down to it.
    /// </summary>
    public void AddMaxHealth(int maxHealthDelta)
    {
        if (maxHealthDelta == 0)
        {
            return;
        }

        HealthRecords.SetMaxHealth(HealthRecords.MaxHealth + maxHealthDelta);

        var handler = MaxHealthUpdated;
        if (handler != null)
        {
            handler(new BattleSoldierMaxHealthUpdatedEventArgs(HealthRecords.MaxHealth, maxHealthDelta));
        }
    }
}
