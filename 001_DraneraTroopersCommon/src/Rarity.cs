/*
 * Rarity levels numbered 0 (Common) to 4 (Legendary) in declaration order.
 */
namespace Dranera.Troopers.Common
{
    public enum Rarity
    {
        Common,
        Uncommon,
        Rare,
        Epic,
        Legendary
    }
}
