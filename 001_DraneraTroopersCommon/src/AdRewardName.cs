/*
 * Names the kinds of ad reward; Chest is the only one.
 */
namespace Dranera.Troopers.Common
{
    public enum AdRewardName
    {
        Chest
    }
}
