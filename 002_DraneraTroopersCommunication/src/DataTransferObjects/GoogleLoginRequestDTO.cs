/*
 * A social login request that adds an AuthCode for Google.
 */
namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class GoogleLoginRequestDTO : SocialLoginRequestDTO
    {
        public string AuthCode { get; set; }
    }
}
