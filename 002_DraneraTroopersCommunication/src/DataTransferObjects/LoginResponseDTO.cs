/*
 * A registration response plus a flag saying whether the account changed.
 */
namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class LoginResponseDTO : RegistrationResponseDTO
    {
        public bool IsAccountChanged { get; set; }
    }
}
