/*
 * Typed wrappers over System.Enum; T must be an enum type, or both calls throw at run time.
 */
using System;

/// <summary>
/// Typed helpers over System.Enum.
/// </summary>
public static class EnumUtils
{
    public static T[] GetValues<T>() where T : struct
    {
        return (T[])Enum.GetValues(typeof(T));
    }

    public static bool IsValueDefined<T>(T value) where T : struct
    {
        return Enum.IsDefined(typeof(T), value);
    }
}
