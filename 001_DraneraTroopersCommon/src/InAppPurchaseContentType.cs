/*
 * In-app purchase content kinds: Gold 0, Offer 1, Cash 2.
 */
namespace Dranera.Troopers.Common
{
    public enum InAppPurchaseContentType
    {
        Gold,
        Offer,

        Cash
    }
}
