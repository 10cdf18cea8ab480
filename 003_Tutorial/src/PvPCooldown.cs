using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;
using System;

/// <summary>
/// This class provides all necessary functionality needed for a character PvP cooldown handling.
/// </summary>
public sealed class PvPCooldown
{
    private readonly ISoldierComponent networkComponent;
    private readonly ISoldierPassport passport;
    private readonly IPriceCollector priceCollector;
    private CountdownTimer cooldownTimer;
    /// <summary>
    /// Initializes new instace os PvPCooldown class.
    /// </summary>
    /// <param name="networkComponent">Network component</param>
    /// <param name="priceCollector">Price collector</param>
    /// <param name="cooldownTimer">PvP cooldown timer</param>
    /// <param name="passport">Passport</param>
    public PvPCooldown(ISoldierComponent networkComponent, IPriceCollector priceCollector,
        CountdownTimer cooldownTimer, ISoldierPassport passport)
    {
        this.networkComponent = networkComponent;
        // Hooks the completion handler; cooldownTimer is still null here, so nothing is
        // unsubscribed.
        this.SetCooldown(cooldownTimer);
        this.passport = passport;
        this.priceCollector = priceCollector;
    }

    /// <summary>
    /// Occurs when PvP cooldown finished.
    /// </summary>
    public event Action CooldownFinished;

    /// <summary>
    /// Gets a value indicating whether PvP cooldown is active.
    /// </summary>
    public bool CooldownActive
    {
        // A cooldown counts as active only while remaining time is strictly positive.
        get { return cooldownTimer.RemainingTime > TimeSpan.Zero; }
    }

    /// <summary>
    /// Gets a PvP cooldown timer.
    /// </summary>
    public CountdownTimer PvPCooldownTimer
    {
        get { return this.cooldownTimer; }
    }

    /// <summary>
    /// Gets a PvP cooldown reset price.
    /// </summary>
    public Price ResetCooldownTimerPrice
    {
        get
        {
            // Resetting is free when no cooldown is running.
            if (CooldownActive)
            {
                return new Price(PriceType.Gold, GetConfiguration().PvPCooldownResetPriceGold);
            }

            return new Price(PriceType.Gold, 0);
        }
    }

    /// <summary>
    /// Update the PvP cooldowm
    /// </summary>
    /// <param name="pvpCooldownTimer">New PvP cooldown</param>
    public void Update(CountdownTimer pvpCooldownTimer)
    {
        SetCooldown(pvpCooldownTimer);
    }

    /// <summary>
    /// Resets a PvP cooldown.
    /// </summary>
    public void ResetCooldownTimer()
    {
        // The cooldown is checked before paying so gold is never spent on an inactive cooldown.
        if (CooldownActive && priceCollector.CanCoverPrice(ResetCooldownTimerPrice))
        {
            priceCollector.PayPrice(ResetCooldownTimerPrice);
            // Once the fresh timer is installed, CooldownActive no longer holds for the old timer.
            SetCooldown(new CountdownTimer(new SimpleTimer()));

            IAsyncOperation<EventArgs> resetCooldown = networkComponent.ResetSoldierCooldown(passport.Id);
            // The server request is fire-and-forget; the local payment and reset are not rolled
            // back if it fails.
            resetCooldown.Send();
        }
    }

    private SoldierConfiguration GetConfiguration()
    {
        var config = new GameConfigProvider();
        return config.SoldierConfiguration;
    }

    /// <summary>
    /// Unsubscribes from the old timer so its completion cannot raise CooldownFinished after it is
    /// replaced.
    /// </summary>
    private void SetCooldown(CountdownTimer newCountdownTimer)
    {
        if (cooldownTimer != null)
        {
            cooldownTimer.ProcessCompleted -= CooldownTimer_ProcessCompleted;
        }

        cooldownTimer = newCountdownTimer;
        cooldownTimer.ProcessCompleted += CooldownTimer_ProcessCompleted;
    }

    private void CooldownTimer_ProcessCompleted(Runnable obj)
    {
        OnCooldownFinished();
    }

    private void OnCooldownFinished()
    {
        Action handler = CooldownFinished;
        if (handler != null)
        {
            handler();
        }
    }
}
