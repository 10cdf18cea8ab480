/*
 * Consumable item names numbered 0 to 12 in declaration order; inserting a member shifts the
 * values of every later one.
 */
namespace Dranera.Troopers.Common
{
    public enum ConsumableItemName
    {
        EnergyIncrease,
        EnergyRefill,
        Heal,
        Revive,
        AirStrike,

        Acidosis,
        BearVest,
        DraftRefill,
        EnergyBig,
        EnergySmall,
        GrappleHook1,
        HalfOfVodka,
        MelterBag
    }
}
