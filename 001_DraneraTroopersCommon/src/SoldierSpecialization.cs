/*
 * Spec1 to Spec3 are 0 to 2. Each location then starts at a multiple of five from 10, and its Boss
 * value is one higher, as with Bangkok 25 and BangkokBoss 26.
 */
namespace Dranera.Troopers.Common
{
    public enum SoldierSpecialization
    {
        Spec1,
        Spec2,
        Spec3,
        Jungle = 10,
        JungleBoss,
        EagleNest = 15,
        EagleNestBoss,
        Manhattan = 20,
        ManhattanBoss,
        Bangkok = 25,
        BangkokBoss,
        Career = 30,
        CareerBoss,
        SevernyLane = 35,
        SevernyLaneBoss
    }
}
