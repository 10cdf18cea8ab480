/// <summary>
/// Tells which shop sections the player can open: a section with products is available; an empty
/// one is shown disabled, except the offers, which are hidden while there are none.
/// </summary>
public sealed class ShopSectionViewsAvailabilityValidator
{
    public ShopSectionAvailabilityState GetSectionAvailabilityState(ShopSection section)
    {
        if (GameContext.Game.Shop.GetShopProducts(section).Count > 0)
        {
            return ShopSectionAvailabilityState.Available;
        }

        return section == ShopSection.Offers ? ShopSectionAvailabilityState.Hidden : ShopSectionAvailabilityState.Unavailable;
    }
}
