namespace Dranera.Troopers.Communication.DataTransferObjects
{
    /// <summary>
    /// Game Center login: without a LoginToken, the Game Center identity signature that the server
    /// verifies.
    /// </summary>
    public class GameCenterLoginRequestDTO : SocialLoginRequestDTO
    {
        public string GameCenterSignature { get; set; }

        public string PublicKeyUrl { get; set; }

        public string Salt { get; set; }

        public ulong SignatureTimestamp { get; set; }
    }
}
