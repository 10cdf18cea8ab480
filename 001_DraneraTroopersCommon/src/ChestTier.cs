/*
 * Chest tiers numbered 0 (Common) to 7 (SemiLegendary) in declaration order.
 */
namespace Dranera.Troopers.Common
{
    public enum ChestTier
    {
        Common,
        SemiUncommon,
        Uncommon,
        SemiRare,
        Rare,
        SemiEpic,
        Epic,
        SemiLegendary
    }
}
