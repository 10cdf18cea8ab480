using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    /// <summary>
    /// Device login: the device, the build and the config versions that the client holds. The
    /// signed form is the fields joined in the order below.
    /// </summary>
    public class LoginRequestDTO : SignableDTO
    {
        public string DeviceId { get; set; }

        public string BundleId { get; set; }

        public string ClientVersion { get; set; }

        public string GameConfigVersion { get; set; }

        public string PvEConfigVersion { get; set; }

        public string PresentationConfigVersion { get; set; }

        public string PushWooshHardwareId { get; set; }

        public ApplicationStoreName ApplicationStore { get; set; }

        public override string ToString()
        {
            return string.Join("|", DeviceId, BundleId, ClientVersion, GameConfigVersion, PvEConfigVersion,
                PresentationConfigVersion, PushWooshHardwareId, ApplicationStore);
        }
    }
}
