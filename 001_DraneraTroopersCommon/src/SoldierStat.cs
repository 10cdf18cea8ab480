/*
 * Soldier stats numbered 0 (MaxHealth) to 4 (Dodge) in declaration order.
 */
namespace Dranera.Troopers.Common
{
    public enum SoldierStat
    {
        MaxHealth,
        Attack,
        Defense,
        Speed,
        Dodge
    }
}
