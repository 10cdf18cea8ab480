/*
 * A social connect request that adds an AuthCode for Google.
 */
namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class GoogleConnectRequestDTO : SocialConnectRequestDTO
    {
        public string AuthCode { get; set; }
    }
}
