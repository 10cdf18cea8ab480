/*
 * Models a timed offer. The constructor wraps the given SimpleTimer in a CountdownTimer, and
 * progress, activity, readiness, remaining time and expiry are all read from that timer. An owner
 * reacts through two events: Expire fires after Complete finishes the timer, and PlayerNotified
 * fires whenever the notified flag is set to true. OffersEventsArgs only carries a sequence of
 * offers to event handlers.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Unity.Scheduler;

public class OffersEventsArgs : EventArgs
{
    public OffersEventsArgs(IEnumerable<Offer> offers)
    {
        this.Offers = offers;
    }

    public IEnumerable<Offer> Offers { get; private set; }
}

public class Offer : IRunnable, ITimer
{
    private readonly Runnable countdownTimer;
    private readonly OfferConfiguration configuration;
    private bool isPlayerNotifiedAboutOffer;

    public Offer(string id, string configId, SimpleTimer timer, bool isPlayerNotifiedAboutOffer, OfferConfiguration configuration)
    {
        this.Id = id;
        this.ConfigurationId = configId;
        this.countdownTimer = new CountdownTimer(timer);
        this.configuration = configuration;
        this.isPlayerNotifiedAboutOffer = isPlayerNotifiedAboutOffer;
    }

    public event Action<Offer> Expire;

    public event Action<Offer> PlayerNotified;

    public string Id { get; private set; }

    public string ConfigurationId { get; private set; }

    public bool IsAccepted { get; set; }

    /// <summary>
    /// Asked of the shared OfferConfiguration on every read, keyed by ConfigurationId.
    /// </summary>
    public bool RequiresNotification
    {
        get
        {
            return this.configuration.ShouldNotifyPlayer(ConfigurationId);
        }
    }

    public bool IsPlayerNotifiedAboutOffer 
    { 
        get
        {
            return isPlayerNotifiedAboutOffer;
        }
        
        // Assigning true raises PlayerNotified each time, even when the flag was already true;
        // assigning false clears it silently.
        set
        {
            this.isPlayerNotifiedAboutOffer = value;
            if (this.isPlayerNotifiedAboutOffer)
            {
                this.OnPlayerNotified();
            }
        }
    }

    public bool IsExpired
    {
        get
        {
            // Exactly zero remaining already counts as expired.
            return this.RemainingTime <= TimeSpan.Zero;
        }
    }

    public float Progress
    {
        get
        {
            return this.countdownTimer.Progress;
        }
    }

    public bool IsActive
    {
        get
        {
            return this.countdownTimer.IsInProgress;
        }
    }

    public bool ReadyToComplete
    {
        get
        {
            return this.countdownTimer.ReadyToComplete;
        }
    }

    public TimeSpan RemainingTime
    {
        get
        {
            return this.countdownTimer.RemainingTime;
        }
    }

    public void Complete()
    {
        // The timer is finished before Expire is raised, so handlers observe the completed timer.
        this.countdownTimer.Complete();
        this.OnExpired();
    }

    private void OnExpired()
    {
        Action<Offer> expire = this.Expire;
        if (expire != null)
        {
            expire(this);
        }
    }

    private void OnPlayerNotified()
    {
        Action<Offer> handler = this.PlayerNotified;
        if (handler != null)
        {
            handler(this);
        }
    }
}
