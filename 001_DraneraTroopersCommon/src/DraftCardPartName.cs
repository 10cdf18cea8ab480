/*
 * Draft card part names; these eight values match DraftCardName's first eight, 0 to 7.
 */
namespace Dranera.Troopers.Common
{
    public enum DraftCardPartName
    {
        Common,
        Uncommon,
        Rare,
        Epic,
        Legendary,
        Premium,
        Premium_UR,
        URE
    }
}
