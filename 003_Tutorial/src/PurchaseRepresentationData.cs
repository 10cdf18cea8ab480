/// <summary>
/// A product as the store lists it: its id and the texts and price the store shows, in the
/// player's language and currency.
/// </summary>
public sealed class PurchaseRepresentationData
{
    public PurchaseRepresentationData(string id, string localizedTitle, string description, string formatedPrice, string currencySymbol)
    {
        Id = id;
        LocalizedTitle = localizedTitle;
        Description = description;
        FormatedPrice = formatedPrice;
        CurrencySymbol = currencySymbol;
    }

    public string Id { get; private set; }

    public string LocalizedTitle { get; private set; }

    public string Description { get; private set; }

    public string FormatedPrice { get; private set; }

    public string CurrencySymbol { get; private set; }

    public override string ToString()
    {
        return string.Format("Purchase ID: {0}; Title: {1}; Description: {2}; Price: {3}; Currency: {4}", Id, LocalizedTitle, Description, FormatedPrice, CurrencySymbol);
    }
}
