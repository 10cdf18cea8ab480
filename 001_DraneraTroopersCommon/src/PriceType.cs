/*
 * Price types: Gold to Cash take 0 to 3, Free to Food take 4 to 7, and RealCurrency is 100.
 */
namespace Dranera.Troopers.Common
{
    public enum PriceType
    {
        Gold,
        DraftCardPart,
        GloryPoints,
        Cash,
        RealCurrency = 100,

        Free = 4,
        Soft = 5,
        Coin = 6,
        Food = 7
    }
}
