/*
 * A sale slot sells one draft card at a configured price and raises Consumed with the card name
 * and amount when bought. A free variant is gated by a timer that counts down from the last supply
 * time plus a configured interval. Consuming the free slot restarts that countdown from the
 * current server time. Value equality lets the slot owner match new slot data against existing
 * slot objects.
 */
using System;
using Dranera.Troopers.Common;

public class DraftCardSaleSlot : IEquatable<DraftCardSaleSlot>
{
    public event Action<DraftCardConsumptionEventArgs> Consumed;

    public DraftCardName CardName { get; private set; }

    public Price CardPrice { get; private set; }

    public DraftCardSaleSlot(DraftCardSaleSlotData draftCardSaleSlot, ShopConfiguration shopConfiguration)
    {
        this.CardName = draftCardSaleSlot.CardName;
        // The price is looked up in the shop configuration by card name and by the price type in
        // the slot data.
        this.CardPrice = shopConfiguration.GetDraftCardPrice(this.CardName, draftCardSaleSlot.CardPriceType);
    }

    public virtual bool CanConsume()
    {
        return true;
    }

    public virtual void Consume(int draftCardsAmount)
    {
        this.OnConsumed(this.CardName, draftCardsAmount);
    }

    /// <summary>
    /// Checking GetType means a plain slot never equals a free slot, and it also makes the cast in
    /// the free override valid.
    /// </summary>
    public virtual bool Equals(DraftCardSaleSlot other)
    {
        return other != null && GetType() == other.GetType() &&
                this.CardName == other.CardName &&
                this.CardPrice.Type == other.CardPrice.Type &&
                this.CardPrice.Amount == other.CardPrice.Amount;
    }

    private void OnConsumed(DraftCardName cardName, int cardsAmount)
    {
        Action<DraftCardConsumptionEventArgs> handler = this.Consumed;
        if (handler != null)
        {
            handler(new DraftCardConsumptionEventArgs(cardName, cardsAmount));
        }
    }
}

public sealed class FreeDraftCardSaleSlot : DraftCardSaleSlot
{
    public ITimer Timer { get { return this.timer; } }

    public bool IsFreeAvailable
    {
        get
        {
            // True once the timer's remaining time is zero or below.
            return this.timer.RemainingTime <= TimeSpan.Zero;
        }
    }

    public FreeDraftCardSaleSlot(FreeDraftCardSaleSlotData draftCardSaleSlot, ShopConfiguration shopConfiguration)
        : base(draftCardSaleSlot, shopConfiguration)
    {
        this.freeDraftCardAvailabilityInterval = shopConfiguration.FreeDraftCardAvailabilityInterval;
        this.SetupTimer(draftCardSaleSlot.LastDraftCardSuppliedAt);
    }

    private readonly TimeSpan freeDraftCardAvailabilityInterval;

    private SimpleTimer timer;

    public override bool CanConsume()
    {
        return base.CanConsume() && this.IsFreeAvailable;
    }

    public override void Consume(int draftCardsAmount)
    {
        // Consumed fires before the timer is reset.
        base.Consume(draftCardsAmount);

        this.SetupTimer(ServerTime.UtcNow);
    }

    public override bool Equals(DraftCardSaleSlot other)
    {
        return base.Equals(other) &&
                Timer.RemainingTime == ((FreeDraftCardSaleSlot)other).Timer.RemainingTime;
    }

    private void SetupTimer(DateTime lastFreeCollectedAt)
    {
        // Example: supplied at 10:00 with a 4 hour interval and checked at 12:30, this gives a 1.5
        // hour countdown. If 14:00 has already passed, the new timer is left unstarted.
        var restoreTimestamp = lastFreeCollectedAt + this.freeDraftCardAvailabilityInterval;
        var restoreInterval = restoreTimestamp - ServerTime.UtcNow;

        this.timer = new SimpleTimer();

        if (restoreInterval > TimeSpan.Zero)
        {
            this.timer.Start(restoreInterval);
        }
    }
}
