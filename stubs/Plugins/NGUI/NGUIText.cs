// Stand-in for NGUI: NGUIText, text measuring with the settings a label loaded (fixed-advance glyphs).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Measures text with the settings that the last label loaded (font size, the width to wrap at). No
/// font is read: every glyph advances half the font size and a line is one font size high.
/// </summary>
public static class NGUIText
{
    internal static int fontSize = 16;

    internal static int rectWidth = 1000000;

    internal static int rectHeight = 1000000;

    /// <summary>The size of the text printed with the current settings, wrapped at rectWidth.</summary>
    public static Vector2 CalculatePrintedSize(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return Vector2.zero;
        }
        List<string> lines = WrapText(text);
        float widest = 0f;
        foreach (string line in lines)
        {
            widest = Mathf.Max(widest, line.Length * GlyphAdvance);
        }
        float height = Mathf.Min(lines.Count * fontSize, rectHeight);
        return new Vector2(widest, height);
    }

    private static float GlyphAdvance
    {
        get { return fontSize * 0.5f; }
    }

    /// <summary>Splits the text at line breaks, and each line between words where it passes rectWidth.</summary>
    private static List<string> WrapText(string text)
    {
        var lines = new List<string>();
        int perLine = Mathf.Max(1, Mathf.FloorToInt(rectWidth / Mathf.Max(GlyphAdvance, 0.01f)));
        foreach (string paragraph in text.Replace("\r", string.Empty).Split('\n'))
        {
            string rest = paragraph;
            while (rest.Length > perLine)
            {
                int cut = rest.LastIndexOf(' ', perLine);
                if (cut <= 0)
                {
                    cut = perLine;
                }
                lines.Add(rest.Substring(0, cut).TrimEnd());
                rest = rest.Substring(cut).TrimStart();
            }
            lines.Add(rest);
        }
        return lines;
    }
}
