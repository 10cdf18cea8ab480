/*
 * A login request extended with a social id and a login token.
 */
namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class SocialLoginRequestDTO : LoginRequestDTO
    {
        public string SocialId { get; set; }

        public string LoginToken { get; set; }
    }
}
