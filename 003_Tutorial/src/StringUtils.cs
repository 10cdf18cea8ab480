using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// Checks on composite format strings.
/// </summary>
public static class StringUtils
{
    // A format item such as {0}, {1,5} or {2:N0}, not preceded by an escaping brace.
    private static readonly Regex FormatItem = new Regex(@"(?<!\{)\{(\d+)(,-?\d+)?(:[^{}]*)?\}");

    public static bool IsFormatString(string text)
    {
        return !string.IsNullOrEmpty(text) && FormatItem.IsMatch(text);
    }

    /// <summary>
    /// The number of arguments that the format string takes: one more than its highest index.
    /// </summary>
    public static int GetFormatParametersCount(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return 0;
        }

        return FormatItem.Matches(text).Cast<Match>().Select(match => int.Parse(match.Groups[1].Value) + 1).DefaultIfEmpty(0).Max();
    }
}
