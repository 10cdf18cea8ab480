/*
 * A social connect error that also names the device's army and the social account's army.
 */
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication
{
    public class SocialConnectResponseError : ResponseError
    {
        public string DeviceArmyName { get; set; }

        public string SocialAccountArmyName { get; set; }
    }
}
