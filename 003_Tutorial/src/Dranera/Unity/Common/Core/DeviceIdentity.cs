using System;
using UnityEngine;

namespace Dranera.Unity.Common.Core
{
    /// <summary>
    /// The identity of this device: made once and kept in the player prefs.
    /// </summary>
    public static class DeviceIdentity
    {
        private const string DeviceIdKey = "DeviceIdentity.DeviceId";

        public static string GetDeviceId()
        {
            string deviceId = PlayerPrefs.GetString(DeviceIdKey, string.Empty);
            if (string.IsNullOrEmpty(deviceId))
            {
                deviceId = Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(DeviceIdKey, deviceId);
                PlayerPrefs.Save();
            }

            return deviceId;
        }
    }
}
