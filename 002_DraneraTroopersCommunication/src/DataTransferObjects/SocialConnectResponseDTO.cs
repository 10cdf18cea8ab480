/*
 * Wraps the social connection returned for a connect request.
 */
namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class SocialConnectResponseDTO
    {
        public SocialConnectionDTO SocialConnection { get; set; }
    }
}
