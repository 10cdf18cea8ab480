using System;
using UnityEngine;

/// <summary>
/// Keeps the game server's login token of each social network user on the device, so that the next
/// sign-in can use it instead of a new server code. A token past its expiry date counts as none.
/// </summary>
public sealed class SocialLoginTokenProvider
{
    private const string TOKEN_KEY_FORMAT = "SocialLoginToken_{0}";
    private const string EXPIRATION_KEY_FORMAT = "SocialLoginTokenExpiration_{0}";

    /// <summary>
    /// The user's stored token, or null when none is stored or it has expired.
    /// </summary>
    public string GetToken(string userId)
    {
        AssertUtils.NotEmpty(userId, "userId");

        var tokenKey = string.Format(TOKEN_KEY_FORMAT, userId);
        if (!PlayerPrefs.HasKey(tokenKey))
        {
            return null;
        }

        var expirationDate = PlayerPrefsExtensions.GetPlayerPrefsDateTime(string.Format(EXPIRATION_KEY_FORMAT, userId), DateTime.MinValue);
        if (expirationDate <= ServerTime.UtcNow)
        {
            Logger.Log("Social login token has expired.", LogTags.SOCIAL);
            DeleteToken(userId);
            return null;
        }

        return PlayerPrefs.GetString(tokenKey);
    }

    public void StoreToken(string userId, SocialLoginToken token)
    {
        AssertUtils.NotEmpty(userId, "userId");
        AssertUtils.NotNull(token, "token");

        if (string.IsNullOrEmpty(token.Token))
        {
            DeleteToken(userId);
            return;
        }

        PlayerPrefs.SetString(string.Format(TOKEN_KEY_FORMAT, userId), token.Token);
        PlayerPrefsExtensions.SetPlayerPrefsDateTime(string.Format(EXPIRATION_KEY_FORMAT, userId), token.ExpirationDate);
        PlayerPrefs.Save();
    }

    public void DeleteToken(string userId)
    {
        AssertUtils.NotEmpty(userId, "userId");

        PlayerPrefs.DeleteKey(string.Format(TOKEN_KEY_FORMAT, userId));
        PlayerPrefs.DeleteKey(string.Format(EXPIRATION_KEY_FORMAT, userId));
        PlayerPrefs.Save();
    }
}
