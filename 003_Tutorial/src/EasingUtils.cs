/*
 * Maps time through one easing curve; Evaluate clamps time to 0..1 first, so each curve returns 0
 * at 0 and 1 at 1 and stays within that range.
 */
using System;

/// <summary>
/// The easing curves: each maps the normalised time 0..1 to the normalised progress 0..1.
/// </summary>
public static class EasingUtils
{
    public static float Evaluate(Easing easing, float time)
    {
        float t = Math.Max(0f, Math.Min(1f, time));
        switch (easing)
        {
            case Easing.OutSine:
                return (float)Math.Sin(t * Math.PI / 2);
            case Easing.InOutSine:
                // At t = 0.5: (1 - cos(pi/2)) / 2 = 0.5, the midpoint.
                return (float)(1 - Math.Cos(t * Math.PI)) / 2;
            case Easing.Quadric:
                return t * t;
            case Easing.Cubic:
                return t * t * t;
            case Easing.Quatro:
                return t * t * t * t;
            // Unlisted values fall back to linear.
            default:
                return t;
        }
    }

    public static Func<float, float> GetEasing(Easing easing)
    {
        return time => Evaluate(easing, time);
    }
}
