/// <summary>
/// A battle soldier's new maximum health and how much it changed by.
/// </summary>
public sealed class BattleSoldierMaxHealthUpdatedEventArgs
{
    public BattleSoldierMaxHealthUpdatedEventArgs(int maxHealth, int delta)
    {
        MaxHealth = maxHealth;
        Delta = delta;
    }

    public int MaxHealth { get; private set; }

    public int Delta { get; private set; }
}
