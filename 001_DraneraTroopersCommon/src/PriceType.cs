namespace Dranera.Troopers.Common
{
    /// <summary>
    /// RealCurrency is fixed at 100, away from in-game currencies.
    /// </summary>
    public enum PriceType
    {
        Gold,
        DraftCardPart,
        GloryPoints,
        Cash,
        RealCurrency = 100
    }
}
