/*
 * Lists the reward kinds an ad can grant: Gold and SkillRepair.
 */
namespace Dranera.Troopers.Common
{
    public enum AdRewardName
    {
        Gold,
        SkillRepair
    }
}
