using Dranera.Troopers.Common;

/// <summary>
/// Factory for producing IPriceCollector.
/// </summary>
public class PriceCollectorFactory
{
    private readonly Player player;

    public PriceCollectorFactory(Player player)
    {
        AssertUtils.NotNull(player, "player");
        this.player = player;
    }

    /// <summary>
    /// Creates the price collector.
    /// </summary>
    /// <param name="price">The price.</param>
    /// <returns>Concrete instance of IPriceCollector. Returns null if can't create for provided price.</returns>
    public IPriceCollector CreatePriceCollector(Price price)
    {
        AssertUtils.NotNull(price, "price");
        switch (price.Type)
        {
            case PriceType.Cash:
            case PriceType.GloryPoints:
            case PriceType.Gold:
            case PriceType.Free:
            case PriceType.RealCurrency:
                return new ResourcesPriceCollector(player.Resources);
            case PriceType.DraftCardPart:
                return new DraftCardPartsPriceCollector(player.GetInventoryAccess<DraftCardPart>());
            // Any other type logs an error and falls through to return null, so callers must check
            // the result.
            default:
                Logger.LogError(string.Format("The price of type {0} is not supported.", price.Type), "UNGROUPED");
                break;
        }

        return null;
    }
}
