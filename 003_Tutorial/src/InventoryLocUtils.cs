/// <summary>
/// Texts of item counts in the inventory.
/// </summary>
public static class InventoryLocUtils
{
    /// <summary>
    /// The format of an item count, with the count as its only format item, e.g. "x{0}".
    /// </summary>
    public static string GetItemsCountFormat()
    {
        return Loc.GetTranslation("Inventory", "ItemsCountFormat");
    }

    public static string GetItemsCountFormatted(int itemsCount)
    {
        return string.Format(GetItemsCountFormat(), itemsCount);
    }

    /// <summary>
    /// A count out of a limit, e.g. "3/5".
    /// </summary>
    public static string GetLimitedItemsCountFormatted(int itemsCount, int itemsLimit)
    {
        return Loc.GetFormatedTranslation("Inventory", "LimitedItemsCountFormat", itemsCount, itemsLimit);
    }
}
