/*
 * Stores and reads Unity PlayerPrefs values under keys scoped to the current player: every method
 * appends a suffix built from the loaded player's game id and forwards to PlayerPrefs or the
 * PlayerPrefsExtensions helpers. The suffix is recomputed on each call. A value written while one
 * player is loaded is not found after another player loads, and values written before any game or
 * player exists land under the shared "_NA" suffix. A key has to be both written and read through
 * these methods, because reading the bare key through PlayerPrefs misses the suffixed entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AuthorizedPlayerPrefs
{
    /// <summary>
    /// Falls back to "_NA" when either the game or its player is missing; otherwise, e.g., a player
    /// whose GameId is 42 turns key "Tutorial" into "Tutorial_42".
    /// </summary>
    private static string KeyAuthPostfix
    {
        get
        {
            if (GameContext.Game == null || GameContext.Game.Player == null)
            {
                return "_NA";
            }
            return "_" + GameContext.Game.Player.Identity.GameId;
        }
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key + KeyAuthPostfix);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key + KeyAuthPostfix, value);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key + KeyAuthPostfix, defaultValue);
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key + KeyAuthPostfix);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key + KeyAuthPostfix, value);
    }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key + KeyAuthPostfix, defaultValue);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key + KeyAuthPostfix);
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefsExtensions.SetPlayerPrefsBool(key + KeyAuthPostfix, value);
    }

    /// <summary>
    /// Reads false when the scoped key is absent.
    /// </summary>
    public static bool GetBool(string key)
    {
        return PlayerPrefsExtensions.GetPlayerPrefsBool(key + KeyAuthPostfix, false);
    }

    public static void SetDateTime(string key, DateTime value)
    {
        PlayerPrefsExtensions.SetPlayerPrefsDateTime(key + KeyAuthPostfix, value);
    }

    public static DateTime GetDateTime(string key)
    {
        return PlayerPrefsExtensions.GetPlayerPrefsDateTime(key + KeyAuthPostfix);
    }

    public static DateTime GetDateTime(string key, DateTime defaultValue)
    {
        return PlayerPrefsExtensions.GetPlayerPrefsDateTime(key + KeyAuthPostfix, defaultValue);
    }

    public static void SetPlayerPrefsList<T>(string key, IList<T> value, IDataSerializer serializer)
    {
        PlayerPrefsExtensions.SetPlayerPrefsList(key + KeyAuthPostfix, value, serializer);
    }

    public static IList<T> GetPlayerPrefsList<T>(string key, IDataSerializer serializer)
    {
        return PlayerPrefsExtensions.GetPlayerPrefsList<T>(key + KeyAuthPostfix, serializer);
    }

    public static void SetPlayerPrefsObject<T>(string key, T value, IDataSerializer serializer)
    {
        PlayerPrefsExtensions.SetPlayerPrefsObject(key + KeyAuthPostfix, value, serializer);
    }

    public static T GetPlayerPrefsObject<T>(string key, IDataSerializer serializer)
    {
        return PlayerPrefsExtensions.GetPlayerPrefsObject<T>((key + KeyAuthPostfix), serializer);
    }
}
