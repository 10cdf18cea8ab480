/*
 * Base connect request carrying the social id; GoogleConnectRequestDTO adds an AuthCode.
 */
namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class SocialConnectRequestDTO
    {
        public string SocialId { get; set; }
    }
}
