/*
 * Chat channel regions by language, numbered 0 to 4 in declaration order.
 */
namespace Dranera.Troopers.Common
{
    public enum ChatChannelRegion
    {
        English,
        Russian,
        Chinese,
        Latin,
        Arabic
    }
}
