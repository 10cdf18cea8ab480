/*
 * Soldier classes numbered 0 (Rambo) to 10 (Paramedic); inserting a member shifts every later
 * value.
 */
namespace Dranera.Troopers.Common
{
    public enum SoldierClass
    {
        Rambo,
        Sniper,
        Scout,
        Commando,
        Rocketeer,
        Spy,

        Heavy,
        HeavyTank,
        Support,
        Agent,
        Paramedic
    }
}
