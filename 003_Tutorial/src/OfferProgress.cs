/*
 * Keeps the current list of offers in step with server OfferProgressData. It also remembers, in
 * PlayerPrefs under KnownOffersIds, which offer IDs the player no longer needs to be told about.
 * Update drives a fixed sequence: load known IDs, rebuild the list, recompute the notification
 * flag, refresh the runnable cache, log unseen offers, save IDs, then raise Updated. Each new
 * Offer is subscribed, so a notification re-saves the IDs and an expiry drops the offer and raises
 * Updated. The offers are also exposed as runnables through GetRunnables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Unity;
using Dranera.Troopers.Unity.Scheduler;
using Dranera.Unity.Common;

public class OfferProgress : IHasRunnables
{
    private readonly IDataSerializer serializer;
    private readonly IList<IRunnable> runnablesCache;
    private readonly List<Offer> offers;
    private readonly GameConfigProvider gameConfigProvider;

    /// <summary>
    /// Null until the first Update; CreateOffersList and LogNewOffers read it, so it must be loaded
    /// before them.
    /// </summary>
    private IList<string> knownOffersIds;

    public OfferProgress()
    {
        this.serializer = new TroopersSerializer();
        this.runnablesCache = new List<IRunnable>();
        this.offers = new List<Offer>();
        this.gameConfigProvider = new GameConfigProvider();
    }

    public event Action Updated;

    public IEnumerable<Offer> Offers
    {
        get
        {
            return this.offers;
        }
    }

    public IEnumerable<Offer> OffersRequireNotification
    {
        get
        {
            return this.Offers.Where(offer => !offer.IsPlayerNotifiedAboutOffer && offer.RequiresNotification).ToList();
        }
    }

    public bool HasOffersRequireNotification { get; private set; }

    public bool IsGoldOfferAccepted { get; set; }

    private OfferConfiguration OfferConfiguration
    {
        get
        {
            return this.gameConfigProvider.OfferConfiguration;
        }
    }

    public void Update(OfferProgressData data)
    {
        AssertUtils.NotNull(data, "data");
        this.knownOffersIds = this.LoadSeenNotificationIds();
        this.IsGoldOfferAccepted = data.IsGoldOfferAccepted;
        this.CreateOffersList(data.Offers);
        // Recomputed here and in Offer_PlayerNotified only; other changes to the list leave it as
        // last computed.
        this.HasOffersRequireNotification = this.OffersRequireNotification.Any();
        this.UpdateRunnableCache();
        // Must run before SaveSeenNotificationIds, which overwrites knownOffersIds. An offer still
        // awaiting notification is left out of the saved IDs, so it is logged again on the next
        // Update.
        this.LogNewOffers(data.Offers);
        this.SaveSeenNotificationIds();
        this.OnUpdated();
    }

    public IEnumerable<IRunnable> GetRunnables()
    {
        return this.runnablesCache;
    }

    private void CreateOffersList(IEnumerable<OfferData> offerDatas)
    {
        var currentOffers = new List<Offer>();
        foreach (var offerData in offerDatas)
        {
            var isPlayerNotifiedAboutOffer = this.knownOffersIds.Contains(offerData.Id);
            var offer = new Offer(offerData.Id, offerData.ConfigurationId, offerData.VisibilityTimer, isPlayerNotifiedAboutOffer, this.OfferConfiguration);
            currentOffers.Add(offer);
        }
        
        var actualOffers = new List<Offer>();
        foreach (Offer newOffer in currentOffers)
        {
            // An offer matched by Id keeps its existing instance, with its timer, notified flag
            // and subscriptions, and the freshly built one is discarded. Only unmatched offers are
            // new and get subscribed.
            Offer offer = this.offers.FirstOrDefault(o => o.Id == newOffer.Id);
            if (offer != null)
            {
                offer.IsAccepted = newOffer.IsAccepted;
                actualOffers.Add(offer);
            }
            else
            {
                actualOffers.Add(newOffer);
                newOffer.PlayerNotified += this.Offer_PlayerNotified;
                newOffer.Expire += this.Offer_Expire;
            }
        }

        // Offers missing from the new data are unsubscribed, so they stop calling back into this
        // instance once dropped.
        foreach (Offer offer in this.offers)
        {
            Offer actualOffer = actualOffers.FirstOrDefault(o => o.Id == offer.Id);
            if (actualOffer == null)
            {
                offer.PlayerNotified -= this.Offer_PlayerNotified;
                offer.Expire -= this.Offer_Expire;
            }
        }

        this.offers.Clear();
        this.offers.AddRange(actualOffers);
    }

    private void UpdateRunnableCache()
    {
        this.runnablesCache.Clear();
        foreach (var offer in this.Offers)
        {
            this.runnablesCache.Add(offer);
        }
    }

    private IList<string> LoadSeenNotificationIds()
    {
        return AuthorizedPlayerPrefs.GetPlayerPrefsList<string>("KnownOffersIds", this.serializer);
    }

    private void SaveSeenNotificationIds()
    {
        // Keeps the IDs of offers that need no notification or were already notified; IDs of
        // dropped offers fall out. Example: A needs notifying and was notified, B needs it and was
        // not, C needs none, so A and C are saved.
        this.knownOffersIds = this.Offers.Where(offer => (offer.RequiresNotification && offer.IsPlayerNotifiedAboutOffer) || !offer.RequiresNotification)
                                         .Select(offer => offer.Id)
                                         .ToList();
        AuthorizedPlayerPrefs.SetPlayerPrefsList<string>("KnownOffersIds", this.knownOffersIds, this.serializer);
        UnityEngine.PlayerPrefs.Save();
    }

    private void LogNewOffers(IEnumerable<OfferData> offerDatas)
    {
        var newOffers = offerDatas.Where(offer => !this.knownOffersIds.Contains(offer.Id));
        foreach (var offer in newOffers)
        {
            AnalyticLogger.LogOfferStart(offer.ConfigurationId);
        }
    }

    private void Offer_PlayerNotified(Offer offer)
    {
        this.HasOffersRequireNotification = this.OffersRequireNotification.Any();
        this.SaveSeenNotificationIds();
    }

    private void Offer_Expire(Offer offer)
    {
        // Removes the offer from offers only; runnablesCache still holds it until the next Update
        // rebuilds the cache.
        this.offers.Remove(offer);
        this.OnUpdated();
    }

    private void OnUpdated()
    {
        Action handler = this.Updated;
        if (handler != null)
        {
            handler();
        }
    }
}
