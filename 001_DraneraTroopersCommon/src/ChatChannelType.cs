/*
 * Chat channel scope: Global is 0 and Clan is 1.
 */
namespace Dranera.Troopers.Common
{
    public enum ChatChannelType
    {
        Global,
        Clan
    }
}
