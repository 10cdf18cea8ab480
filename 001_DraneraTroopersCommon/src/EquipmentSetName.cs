/*
 * Equipment set names numbered 0 (BKB) to 8 (TrueStrike), with None at -1.
 */
namespace Dranera.Troopers.Common
{
    public enum EquipmentSetName
    {
        BKB,
        Health,
        Attack,
        Defense,
        Speed,
        CritChance,
        CritMult,
        Dodge,
        TrueStrike,

        None = -1
    }
}
