/*
 * Checks, pays and reports prices in gold, cash and glory points against PlayerResources. Free and
 * real-money prices are treated as covered and subtract nothing here. Unknown types are logged
 * under "UNGROUPED" and answered with false, no change or 0.
 */
using Dranera.Troopers.Common;

/// <summary>
/// Price collector for Resources.
/// </summary>
public class ResourcesPriceCollector : IPriceCollector
{
    private readonly PlayerResources playerResources;

    public ResourcesPriceCollector(PlayerResources playerResources)
    {
        this.playerResources = playerResources;
    }

    public bool CanCoverPrice(Price price)
    {
        AssertUtils.NotNull(price, "price");
        // Checked before the type switch, so a zero price counts as covered whatever its type,
        // even one the switch would reject.
        if (price.IsZero)
        {
            return true;
        }

        switch (price.Type)
        {
            case PriceType.Free:
            // The store collects real money: nothing the player holds has to cover it.
            case PriceType.RealCurrency:
                return true;
            case PriceType.Cash:
                // Amount is cast to int before comparing; e.g. Cash 40 covers an amount of 40 but
                // not 41.
                return playerResources.Cash >= (int)price.Amount;
            case PriceType.GloryPoints:
                return playerResources.GloryPoints >= (int)price.Amount;
            case PriceType.Gold:
                return playerResources.Gold >= (int)price.Amount;
            default:
                Logger.LogError(string.Format("There is no price type {0}", price.Type), "UNGROUPED");
                return false;
        }
    }

    public void PayPrice(Price price)
    {
        AssertUtils.NotNull(price, "price");

        // Only logged: payment still goes ahead when the price is not covered.
        if (!CanCoverPrice(price))
        {
            Logger.LogError("Player cannot pay the price because it cannot cover it.", "UNGROUPED");
        }

        // Free, real money and unknown types fall through with nothing subtracted.
        switch (price.Type)
        {
            case PriceType.Gold:
                // Each subtraction goes through a PlayerResources setter, so a paid price raises
                // Updated once, and a zero price raises nothing.
                playerResources.SubtractGold((int)price.Amount);
                break;
            case PriceType.Cash:
                playerResources.SubtractCash((int)price.Amount);
                break;
            case PriceType.GloryPoints:
                playerResources.SubtractGloryPoints((int)price.Amount);
                break;
        }
    }

    public int GetAvailableAmountOfPriceType(Price price)
    {
        AssertUtils.NotNull(price, "price");

        switch (price.Type)
        {
            case PriceType.Gold:
                return playerResources.Gold;
            case PriceType.Cash:
                return playerResources.Cash;
            case PriceType.GloryPoints:
                return playerResources.GloryPoints;
            // Free and RealCurrency also land here; they have no stored balance, so they log and
            // report 0.
            default:
                Logger.LogError(string.Format("Can't get available amount of type {0}.", price.Type), "UNGROUPED");
                return 0;
        }
    }
}
