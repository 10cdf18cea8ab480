using Dranera.Troopers.Common;

/// <summary>
/// A gold pack at its regular content, sold once the gold offer has been accepted.
/// </summary>
public sealed class RegularGoldProduct : GoldProduct
{
    public RegularGoldProduct(AuthorizationController authorizationController, IPurchaseManager purchaseManager, IShopComponent shopComponent, Player player,
        PurchaseRepresentationData purchaseRepresentationData, InAppPurchase inAppPurchaseData)
        : base(authorizationController, purchaseManager, shopComponent, player, purchaseRepresentationData, inAppPurchaseData)
    {
    }
}
