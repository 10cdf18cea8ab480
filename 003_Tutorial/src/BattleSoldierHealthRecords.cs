using System;

/// <summary>
/// A battle soldier's health, kept between zero and its maximum. Health that reaches zero kills
/// the soldier, and a dead soldier stays dead (its health stays at zero) until it is reanimated.
/// </summary>
public sealed class BattleSoldierHealthRecords : IBattleSoldierHealthRecords
{
    private int health;
    private bool isDead;

    public BattleSoldierHealthRecords(int health, int maxHealth)
    {
        Reset(health, maxHealth);
    }

    /// <summary>
    /// Raised with the change of health (negative for a loss).
    /// </summary>
    public event Action<int> HealthChanged;

    public event Action Killed;

    public int Health
    {
        get
        {
            return health;
        }

        set
        {
            if (isDead)
            {
                return;
            }

            SetHealth(value);

            if (health == 0)
            {
                isDead = true;
                OnKilled();
            }
        }
    }

    public int MaxHealth { get; private set; }

    public bool IsAlive
    {
        get { return !isDead; }
    }

    public bool IsWounded
    {
        get { return health < MaxHealth; }
    }

    /// <summary>
    /// Starts the records anew, e.g. for the next wave: a soldier without health is dead.
    /// </summary>
    public void Reset(int health, int maxHealth)
    {
        AssertUtils.IsValidArg(maxHealth > 0, "maxHealth");

        MaxHealth = maxHealth;
        isDead = health <= 0;
        SetHealth(health);
    }

    /// <summary>
    /// Changes the maximum; health above the new maximum is cut down to it.
    /// </summary>
    public void SetMaxHealth(int maxHealth)
    {
        AssertUtils.IsValidArg(maxHealth > 0, "maxHealth");

        MaxHealth = maxHealth;
        SetHealth(health);
    }

    /// <summary>
    /// A dead soldier comes back with one point of health; its real health is set afterwards.
    /// </summary>
    public void Reanimate()
    {
        if (isDead)
        {
            isDead = false;
            SetHealth(Math.Max(health, 1));
        }
    }

    private void SetHealth(int value)
    {
        int newHealth = Math.Max(0, Math.Min(value, MaxHealth));
        int delta = newHealth - health;
        health = newHealth;

        if (delta != 0)
        {
            OnHealthChanged(delta);
        }
    }

    private void OnHealthChanged(int delta)
    {
        var handler = HealthChanged;
        if (handler != null)
        {
            handler(delta);
        }
    }

    private void OnKilled()
    {
        var handler = Killed;
        if (handler != null)
        {
            handler();
        }
    }
}
