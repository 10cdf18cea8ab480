/// <summary>
/// Plain record of a cash product's id, gold price and cash amount.
/// </summary>
public sealed class CashProductData
{
    public CashProductData()
    {
    }

    public string Id { get; set; }
    public int PriceGold { get; set; }
    public int Amount { get; set; }
}
