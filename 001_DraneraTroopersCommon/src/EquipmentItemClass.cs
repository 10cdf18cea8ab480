/*
 * Equipment item classes numbered 0 (Boots) to 5 (Kevlar) in declaration order.
 */
namespace Dranera.Troopers.Common
{
    public enum EquipmentItemClass
    {
        Boots,
        Helmet,
        Backpack,
        KneePads,
        Gloves,
        Kevlar
    }
}
