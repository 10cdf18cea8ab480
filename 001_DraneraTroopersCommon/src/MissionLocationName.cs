/*
 * Mission locations numbered 0 (Jungle) to 6 (Arena) in declaration order.
 */
namespace Dranera.Troopers.Common
{
    public enum MissionLocationName
    {
        Jungle,
        EagleNest,
        Manhattan,
        Bangkok,
        Career,
        SevernyLane,
        Arena
    }
}
