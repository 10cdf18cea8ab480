/*
 * Adds presentation lookups for offers to the shared offer rules, reading the presentation
 * config's OffersConfig by offer config id. Each query first checks whether any entry has the id,
 * then reads that field from the first matching entry. An absent id returns false or an empty
 * string instead of failing.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Configuration;
using Dranera.Troopers.Common.Configuration.Data;

public sealed class OfferConfiguration : OfferConfigurationBase
{
    private readonly ClientPresentationConfig presentationConfig;

    public OfferConfiguration(ClientGameConfig cfg, ClientPresentationConfig presentationConfig) : 
        base(cfg)
    {
        this.presentationConfig = presentationConfig;
    }

    /// <summary>
    /// Ids compare by exact string equality; with duplicate ids, only the first entry in list order
    /// counts.
    /// </summary>
    public bool ShouldNotifyPlayer(string offerConfigId)
    {
        IList<OfferPresentationConfig> presentationCfgs = presentationConfig.OffersConfig;
        if (presentationCfgs.Any(offer => offer.ConfigId == offerConfigId))
        {
            return presentationCfgs.First(offer => offer.ConfigId == offerConfigId).RequireNotification;
        }
        return false;
    }

    public string GetOfferProductPicture(string offerConfigId)
    {
        IList<OfferPresentationConfig> presentationCfgs = presentationConfig.OffersConfig;
        if (presentationCfgs.Any(offer => offer.ConfigId == offerConfigId))
        {
            return presentationCfgs.First(offer => offer.ConfigId == offerConfigId).ProductPicture;
        }
        return string.Empty;
    }

    public string GetOfferBackgroundColor(string offerConfigId)
    {
        IList<OfferPresentationConfig> presentationCfgs = presentationConfig.OffersConfig;
        if (presentationCfgs.Any(offer => offer.ConfigId == offerConfigId))
        {
            return presentationCfgs.First(offer => offer.ConfigId == offerConfigId).BackgroundColor;
        }
        return string.Empty;
    }

    public bool ShouldOfferLookLikeDraftCard(string offerConfigId)
    {
        IList<OfferPresentationConfig> presentationCfgs = presentationConfig.OffersConfig;
        if (presentationCfgs.Any(offer => offer.ConfigId == offerConfigId))
        {
            return presentationCfgs.First(offer => offer.ConfigId == offerConfigId).HasDraftCardView;
        }
        return false;
    }
}
