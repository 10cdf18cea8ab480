/*
 * Draft card names with explicit gaps: Common to URE take 0 to 7, URE_Rambo to URE_Spy take 10 to
 * 15, Basic to Supply take 16 to 19, and Free is 100.
 */
namespace Dranera.Troopers.Common
{
    public enum DraftCardName
    {
        Common,
        Uncommon,
        Rare,
        Epic,
        Legendary,
        Premium,
        Premium_UR,
        URE,
        URE_Rambo = 10,
        URE_Sniper,
        URE_Scout,
        URE_Commando,
        URE_Rocketeer,
        URE_Spy,
        Free = 100,

        Basic = 16,
        Crate = 17,
        Silver = 18,
        Supply = 19
    }
}
