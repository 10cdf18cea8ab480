using System;
using System.Globalization;

/// <summary>
/// Number texts for the screens.
/// </summary>
public static class NumberFormatUtils
{
    /// <summary>
    /// The number with its thousands grouped, e.g. 1234567 gives "1,234,567".
    /// </summary>
    public static string GetFormatedLongInteger(long value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A fraction as a whole percentage, e.g. 0.255 gives "26".
    /// </summary>
    public static string GetFormatedDoublePercentage(double normValue)
    {
        return Math.Round(normValue * 100, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture);
    }
}
