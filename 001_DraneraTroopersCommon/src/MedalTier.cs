/*
 * Medal tiers Tier1 to Tier4 map to the values 0 to 3.
 */
namespace Dranera.Troopers.Common
{
    public enum MedalTier
    {
        Tier1,
        Tier2,
        Tier3,
        Tier4
    }
}
