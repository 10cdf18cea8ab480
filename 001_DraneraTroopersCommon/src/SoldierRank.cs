/*
 * Soldier ranks numbered 0 (Private) to 4 (Lieutenant) in declaration order.
 */
namespace Dranera.Troopers.Common
{
    public enum SoldierRank
    {
        Private,
        Corporal,
        Sergeant,
        Officer,
        Lieutenant
    }
}
