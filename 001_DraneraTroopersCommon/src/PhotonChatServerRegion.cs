/*
 * Chat server regions: Us 0, Eu 1, Asia 2.
 */
namespace Dranera.Troopers.Common
{
    public enum PhotonChatServerRegion
    {
        Us,
        Eu,
        Asia
    }
}
