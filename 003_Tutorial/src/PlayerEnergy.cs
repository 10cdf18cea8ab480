/*
 * Tracks the player's energy locally between server syncs. Removing energy to below the level's
 * maximum starts a refill countdown. The amount is fetched again from the server when that
 * countdown completes or when energy goes above the maximum. Update applies server data, replacing
 * both the timer and the amount. A level up clears the timer and fills energy to the new maximum.
 */
using System;
using Dranera.Troopers.Unity.Scheduler;
using System.Collections.Generic;
using Dranera.Unity.Common.Core;


public sealed class PlayerEnergy : IPlayerEnergy, IHasRunnables
{
    public event Action EnergyChanged;

    private readonly IPlayerStats playerStats;
    private const float TIMER_MAX_SYNC_TIME = 2;
    private readonly IPlayerComponent playerComponent;
    private readonly GameConfigProvider gameConfigProvider;
    private CountdownTimer increaseEnergyTimer;
    private int amount;
    /// <summary>
    /// The list handed to the scheduler is cleared and refilled, so it holds the current countdown
    /// or nothing.
    /// </summary>
    private readonly List<IRunnable> runnablesCache = new List<IRunnable>(1);

    public PlayerEnergy(IPlayerStats playerStats, IPlayerComponent playerComponent)
    {
        this.playerStats = playerStats;
        this.playerComponent = playerComponent;
        this.gameConfigProvider = new GameConfigProvider();

        playerStats.LevelUp += PlayerStats_LevelUp;
    }

    public int Amount
    {
        get
        {
            return this.amount;
        }

        private set
        {
            if (this.amount != value)
            {
                this.amount = value;
                this.OnEnergyChanged();
            }
        }
    }

    public int MaxAmount
    {
        get
        {
            return this.PlayerConfiguration.GetMaxEnergy(playerStats.Level);
        }
    }

    public int IncreaseAmount
    {
        get
        {
            // While a countdown is running this is the configured increase amount; otherwise it is
            // 0.
            if (this.IncreaseTimer.RemainingTime > TimeSpan.Zero)
            {
                return this.PlayerConfiguration.GetPlayerEnergyIncreaseAmount();
            }

            return 0;
        }
    }

    public ITimer IncreaseTimer
    {
        get
        {
            if (this.increaseEnergyTimer == null)
            {
                return new SimpleTimer();
            }

            return this.increaseEnergyTimer;
        }
    }

    private PlayerConfiguration PlayerConfiguration
    {
        get { return this.gameConfigProvider.PlayerConfiguration; }
    }

    public void Update(PlayerEnergyData energyData)
    {
        this.SetUnitValueRefillTimer(energyData.EnergyIncreaseTimer);
        // Writes the field directly so EnergyChanged fires even when only the timer changed.
        this.amount = energyData.EnergyAmount;
        this.OnEnergyChanged();
    }

    public void AddEnergy(int amount, Action transitionalAction)
    {
        // EnergyChanged is raised before transitionalAction runs, and the sync check comes after
        // it.
        this.Amount += amount;
        transitionalAction();

        // Above the maximum, the refill timer is cleared and the server value is requested. At or
        // below the maximum nothing more happens.
        if (this.Amount > this.MaxAmount)
        {
            this.SetUnitValueRefillTimer(new SimpleTimer());
            this.SendSynchronizeEnergyRequest();
        }
    }

    public void RemoveEnergy(int amount)
    {
        // Example: with max 30 and amount 30, removing 5 gives 25 < 30, so a countdown starts
        // unless one is already in progress. Removing 0 never starts one.
        if (this.Amount - amount < this.MaxAmount && amount != 0)
        {
            if (this.increaseEnergyTimer == null)
            {
                this.StartUnitValueRefillTimer();
            }
            else if (!this.increaseEnergyTimer.IsInProgress)
            {
                this.StartUnitValueRefillTimer();
            }
        }

        // Clamped at 0, so removing more than the current amount leaves 0.
        this.Amount = Math.Max(0, this.Amount - amount);
    }

    public void RefillEnergy(Action transitionalAction)
    {
        // Adds a full MaxAmount on top of the current amount, so any amount above 0 goes past the
        // maximum and triggers a server sync.
        this.AddEnergy(this.MaxAmount, transitionalAction);
    }

    public IEnumerable<IRunnable> GetRunnables()
    {
        return this.runnablesCache;
    }

    private void SetUnitValueRefillTimer(SimpleTimer timer)
    {
        runnablesCache.Clear();

        // An unstarted timer means no refill is pending, so the countdown is cleared.
        if (timer.IsStarted)
        {
            this.increaseEnergyTimer = new CountdownTimer(timer, TimeSpan.FromSeconds(TIMER_MAX_SYNC_TIME));
            this.increaseEnergyTimer.ProcessCompleted += CountdownTimer_ProcessCompleted;
            runnablesCache.Add(this.increaseEnergyTimer);
        }
        else
        {
            this.increaseEnergyTimer = null;
        }
    }

    private void SendSynchronizeEnergyRequest()
    {
        IAsyncOperation<PlayerEnergySynchronizedEventArgs> operation = this.playerComponent.SynchronizeEnergy();

        operation.Succeeded += Operation_Succeeded;
        operation.Send();
    }

    private void StartUnitValueRefillTimer()
    {
        TimeSpan energyUnitRestoreInterval = this.PlayerConfiguration.EnergyUnitRestoreInterval;
        SimpleTimer simpleTimer = new SimpleTimer();
        // Each new countdown runs for one unit restore interval starting now.
        simpleTimer.Start(energyUnitRestoreInterval);
        SetUnitValueRefillTimer(simpleTimer);
    }

    private void CountdownTimer_ProcessCompleted(Runnable runnable)
    {
        this.SendSynchronizeEnergyRequest();
    }

    private void PlayerStats_LevelUp()
    {
        this.SetUnitValueRefillTimer(new SimpleTimer());
        this.Amount = this.MaxAmount;
    }

    private void Operation_Succeeded(PlayerEnergySynchronizedEventArgs e)
    {
        this.Update(e.EnergyData);
    }

    private void OnEnergyChanged()
    {
        Action handler = this.EnergyChanged;
        if (handler != null) handler();
    }
}
