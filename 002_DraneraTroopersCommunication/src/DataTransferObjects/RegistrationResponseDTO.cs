/*
 * Returned on registration: the player state with the client game, PvE and presentation configs.
 * LoginResponseDTO extends it with an account-changed flag.
 */
using Dranera.Troopers.Common.Configuration.Data;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class RegistrationResponseDTO
    {
        public PlayerDTO Player { get; set; }

        public ClientGameConfig GameConfig { get; set; }

        public ClientPvEConfig PvEConfig { get; set; }

        public ClientPresentationConfig PresentationConfig { get; set; }
    }
}
