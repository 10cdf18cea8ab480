namespace Dranera.Troopers.Communication.DataTransferObjects
{
    /// <summary>
    /// Connects a Game Center account by the identity signature that the server verifies.
    /// </summary>
    public class GameCenterConnectRequestDTO : SocialConnectRequestDTO
    {
        public string GameCenterSignature { get; set; }

        public string PublicKeyUrl { get; set; }

        public string Salt { get; set; }

        public ulong SignatureTimestamp { get; set; }
    }
}
