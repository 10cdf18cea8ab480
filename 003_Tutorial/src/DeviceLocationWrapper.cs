using System.Globalization;

/// <summary>
/// The country of the device's locale.
/// </summary>
public static class DeviceLocationWrapper
{
    /// <summary>
    /// The two-letter code of the region of the current culture, e.g. "US".
    /// </summary>
    public static string GetDeviceLocaleCountryCode()
    {
        return RegionInfo.CurrentRegion.TwoLetterISORegionName;
    }
}
