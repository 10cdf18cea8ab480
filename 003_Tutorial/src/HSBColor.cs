/*
 * Converts between Unity's RGB Color and a hue, saturation, brightness form with alpha kept as is.
 * FromColor takes the strongest channel as brightness and its lead over the weakest as the base
 * for saturation and hue. ToColor clamps saturation and brightness and rebuilds the channels from
 * one of six hue sectors, so the two methods can round-trip a colour.
 */
using System;
using UnityEngine;

/// <summary>
/// A colour as hue, saturation and brightness (each 0..1) with alpha.
/// </summary>
public struct HSBColor
{
    public float h;
    public float s;
    public float b;
    public float a;

    public HSBColor(float h, float s, float b, float a)
    {
        this.h = h;
        this.s = s;
        this.b = b;
        this.a = a;
    }

    /// <summary>
    /// Hue is measured from whichever channel is largest; with all channels equal, delta is 0 and
    /// hue stays 0.
    /// </summary>
    public static HSBColor FromColor(Color color)
    {
        float max = Math.Max(color.r, Math.Max(color.g, color.b));
        float min = Math.Min(color.r, Math.Min(color.g, color.b));
        float delta = max - min;

        float hue = 0f;
        if (delta > 0f)
        {
            if (max == color.r)
            {
                hue = (color.g - color.b) / delta;
            }
            else if (max == color.g)
            {
                hue = 2f + (color.b - color.r) / delta;
            }
            else
            {
                hue = 4f + (color.r - color.g) / delta;
            }
            // Dividing by 6 maps the sector range onto 0..1; for (1, 0.5, 0) hue is 0.5 / 6 ≈
            // 0.083, saturation 1, brightness 1.
            hue /= 6f;
            // Red largest with blue above green gives a negative hue, e.g. (1, 0, 0.5) gives -0.5
            // / 6, wrapped to about 0.917.
            if (hue < 0f)
            {
                hue += 1f;
            }
        }

        // Black has max 0, so saturation is set to 0 rather than dividing by zero.
        return new HSBColor(hue, max > 0f ? delta / max : 0f, max, color.a);
    }

    public static Color ToColor(HSBColor hsb)
    {
        float brightness = Clamp01(hsb.b);
        float saturation = Clamp01(hsb.s);
        if (saturation <= 0f)
        {
            return new Color(brightness, brightness, brightness, hsb.a);
        }

        // Only the fractional part of hue counts, so h = 1.25 acts as 0.25: sector 1.5, index 1,
        // fraction 0.5.
        float sector = (hsb.h - (float)Math.Floor(hsb.h)) * 6f;
        // The modulo keeps the index within 0..5 even if sector rounds up to 6.
        int index = (int)Math.Floor(sector) % 6;
        float fraction = sector - (float)Math.Floor(sector);
        float p = brightness * (1f - saturation);
        float q = brightness * (1f - saturation * fraction);
        float t = brightness * (1f - saturation * (1f - fraction));

        switch (index)
        {
            case 0:
                return new Color(brightness, t, p, hsb.a);
            case 1:
                return new Color(q, brightness, p, hsb.a);
            case 2:
                return new Color(p, brightness, t, hsb.a);
            case 3:
                return new Color(p, q, brightness, hsb.a);
            case 4:
                return new Color(t, p, brightness, hsb.a);
            default:
                return new Color(brightness, p, q, hsb.a);
        }
    }

    private static float Clamp01(float value)
    {
        return Math.Max(0f, Math.Min(1f, value));
    }
}
