/// <summary>
/// The default texts of the popups.
/// </summary>
public static class PopupDefaultsLocUtils
{
    public static string GetDefaultYesButton()
    {
        return Loc.GetTranslation("PopupDefaults", "DefaultYesButton");
    }

    public static string GetDefaultNoButton()
    {
        return Loc.GetTranslation("PopupDefaults", "DefaultNoButton");
    }

    public static string GetDefaultConfirmButton()
    {
        return Loc.GetTranslation("PopupDefaults", "DefaultConfirmButton");
    }

    /// <summary>
    /// Asks whether to buy the product, priced in cash, for its content.
    /// </summary>
    public static string GetDefaultBuyForCashMessage(string productName, string price, string content)
    {
        return Loc.GetFormatedTranslation("PopupDefaults", "DefaultBuyForCashMessage", productName, price, content);
    }

    /// <summary>
    /// Asks whether to buy the product, priced in gold, for its content.
    /// </summary>
    public static string GetDefaultBuyForGoldMessage(string productName, string price, string content)
    {
        return Loc.GetFormatedTranslation("PopupDefaults", "DefaultBuyForGoldMessage", productName, price, content);
    }
}
