/*
 * Identifies an ad provider; members take implicit values 0 and 1, so order matters.
 */
namespace Dranera.Troopers.Common
{
    public enum AdsProviderType
    {
        Tapsell,
        Fyber
    }
}
