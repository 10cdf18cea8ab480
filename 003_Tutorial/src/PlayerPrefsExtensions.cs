/*
 * Wraps Unity's PlayerPrefs to store booleans as the ints 1 or 0, dates as the invariant-culture
 * text of DateTime.ToBinary, and objects or lists as strings made by a serializer the caller
 * passes. Each getter falls back to a default when the key holds nothing usable.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Stores booleans, dates and serialized objects in the player prefs.
/// </summary>
public static class PlayerPrefsExtensions
{
    public static bool GetPlayerPrefsBool(string key, bool defaultValue)
    {
        // Any nonzero stored int reads as true; the default is turned into 1 or 0 first, so a
        // missing key gives it back unchanged.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public static void SetPlayerPrefsBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static DateTime GetPlayerPrefsDateTime(string key)
    {
        return GetPlayerPrefsDateTime(key, default(DateTime));
    }

    public static DateTime GetPlayerPrefsDateTime(string key, DateTime defaultValue)
    {
        long binary;
        string stored = PlayerPrefs.GetString(key, string.Empty);
        // A missing key gives the empty string, which fails to parse and yields defaultValue, as
        // does any text that isn't a long; ToBinary keeps the DateTimeKind, so a round trip
        // restores local or UTC.
        return long.TryParse(stored, NumberStyles.Integer, CultureInfo.InvariantCulture, out binary) ? DateTime.FromBinary(binary) : defaultValue;
    }

    public static void SetPlayerPrefsDateTime(string key, DateTime value)
    {
        PlayerPrefs.SetString(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// The stored list, or an empty one when nothing is stored.
    /// </summary>
    public static IList<T> GetPlayerPrefsList<T>(string key, IDataSerializer serializer)
    {
        return GetPlayerPrefsObject<List<T>>(key, serializer) ?? new List<T>();
    }

    public static void SetPlayerPrefsList<T>(string key, IList<T> value, IDataSerializer serializer)
    {
        SetPlayerPrefsObject(key, value, serializer);
    }

    /// <summary>
    /// The stored object, or the default value when nothing is stored.
    /// </summary>
    public static T GetPlayerPrefsObject<T>(string key, IDataSerializer serializer)
    {
        AssertUtils.NotNull(serializer, "serializer");
        string stored = PlayerPrefs.GetString(key, string.Empty);
        // An empty stored string counts as nothing stored, so the serializer is not called and
        // default(T) comes back, which is null for reference types.
        return string.IsNullOrEmpty(stored) ? default(T) : serializer.Deserialize<T>(stored);
    }

    public static void SetPlayerPrefsObject<T>(string key, T value, IDataSerializer serializer)
    {
        AssertUtils.NotNull(serializer, "serializer");
        PlayerPrefs.SetString(key, serializer.Serialize(value, typeof(T)));
    }
}
