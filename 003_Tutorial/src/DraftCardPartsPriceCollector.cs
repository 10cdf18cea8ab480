/*
 * Checks, counts and takes draft card parts from the player's inventory to cover prices expressed
 * in them. Each method first narrows the Price to PriceInDraftCardParts. Any other price kind is
 * logged and answered with false, nothing taken, or 0.
 */
using Dranera.Troopers.Common;

/// <summary>
/// Price collector for draft card parts price.
/// </summary>
public class DraftCardPartsPriceCollector : IPriceCollector
{
    private readonly IInventoryAccess<DraftCardPart> draftCardPartsInventory;

    public DraftCardPartsPriceCollector(IInventoryAccess<DraftCardPart> draftCardPartsInventory)
    {
        this.draftCardPartsInventory = draftCardPartsInventory;
    }

    public bool CanCoverPrice(Price price)
    {
        AssertUtils.NotNull(price, "price");

        var priceInDraftCards = price as PriceInDraftCardParts;
        if (priceInDraftCards != null)
        {
            // Counts inventory items whose identity name equals the price's part name; e.g. 4
            // matching parts against an Amount of 3 covers the price.
            var count = draftCardPartsInventory.GetCount(draftCardPart => draftCardPart.Identity.Name == priceInDraftCards.PartName);
            return count >= priceInDraftCards.Amount;
        }

        Logger.LogError("Price is not in draft card parts.", "UNGROUPED");
        return false;
    }

    public void PayPrice(Price price)
    {
        AssertUtils.NotNull(price, "price");
        // The failed check is only logged; the method does not return here and still goes on to
        // take items.
        if (!CanCoverPrice(price))
        {
            Logger.LogError("Player cannot pay the price because it cannot cover it.", "UNGROUPED");
        }

        var priceInDraftCards = price as PriceInDraftCardParts;
        if (priceInDraftCards != null)
        {
            // A new part is built from the name alone to tell the inventory which items to take.
            var draftCardPart = new DraftCardPart(new DraftCardPartIdentity(priceInDraftCards.PartName));
            draftCardPartsInventory.TakeItems(draftCardPart, (int)priceInDraftCards.Amount);
        }
        else
        {
            Logger.LogError("Price is not in draft card parts.", "UNGROUPED");
        }
    }

    public int GetAvailableAmountOfPriceType(Price price)
    {
        AssertUtils.NotNull(price, "price");

        var priceInDraftCards = price as PriceInDraftCardParts;
        if (priceInDraftCards != null)
        {
            return draftCardPartsInventory.GetCount(card => card.Identity.Name == priceInDraftCards.PartName);
        }

        Logger.LogError("Price is not in draft card parts.", "UNGROUPED");
        return 0;
    }
}
