/*
 * Social connection kinds with explicit numbers 2 and 3, so reordering members keeps them fixed.
 */
namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public enum SocialConnectionName
    {
        GameCenter = 2,
        Google = 3
    }
}
