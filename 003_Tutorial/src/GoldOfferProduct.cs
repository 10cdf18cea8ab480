using System;
using Dranera.Troopers.Common;

/// <summary>
/// A gold pack under the gold offer, sold until the player's first gold purchase: it gives the
/// regular gold times the offer's multiplier.
/// </summary>
public sealed class GoldOfferProduct : GoldProduct
{
    public GoldOfferProduct(AuthorizationController authorizationController, IPurchaseManager purchaseManager, IShopComponent shopComponent, Player player,
        PurchaseRepresentationData purchaseRepresentationData, InAppPurchase inAppPurchaseData)
        : base(authorizationController, purchaseManager, shopComponent, player, purchaseRepresentationData, inAppPurchaseData)
    {
    }

    public override int RawGoldContent
    {
        get { return (int)Math.Round(RawRegularGoldContent * GameConfigProvider.OfferConfiguration.GoldOfferMultiplier); }
    }

    /// <summary>
    /// The gold that the same pack gives outside the offer.
    /// </summary>
    public int RawRegularGoldContent
    {
        get { return InAppPurchaseData.GoldContent; }
    }
}
