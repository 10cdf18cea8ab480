/*
 * Defines EventArgs payloads for the authorization flow: failure reasons with messages,
 * social-network connection tokens, successful login or registration results, server address data
 * and a game-start flag. Most constructors copy their arguments into properties with private
 * setters, so outside code cannot change an instance after it is created. The two error payloads
 * have no constructor and have public setters instead.
 */
using System;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Communication;

public class AuthorizationResponseErrorEventArgs : EventArgs
{
    public AuthorizationFailureReason FailureReason { get; set; }
    public string ErrorMessage { get; set; }
}

public class ConnectSocialNetworkEventArgs : EventArgs
{
    /// <summary>
    /// Stores the social id, the login token and the token's expiry exactly as given; no validation
    /// or null checks happen here.
    /// </summary>
    public ConnectSocialNetworkEventArgs(string socialId, string loginToken, DateTime loginTokenExpirationDate)
    {
        SocialId = socialId;
        LoginToken = loginToken;
        LoginTokenExpirationDate = loginTokenExpirationDate;
    }

    public string SocialId { get; private set; }
    public string LoginToken { get; private set; }
    public DateTime LoginTokenExpirationDate { get; private set; }
}

public class LoginSucceededEventArgs : EventArgs
{
    public LoginSucceededEventArgs(PlayerData playerData, bool isAccountChanged)
    {
        PlayerData = playerData;
        IsAccountChanged = isAccountChanged;
    }

    public PlayerData PlayerData { get; private set; }
    public bool IsAccountChanged { get; private set; }
}

public class RegistrationSucceededEventArgs : EventArgs
{
    public RegistrationSucceededEventArgs(PlayerData playerData, ClientGameConfig clientConfig)
    {
        PlayerData = playerData;
        Config = clientConfig;
    }

    public PlayerData PlayerData { get; private set; }
    public ClientGameConfig Config { get; private set; }
}

public class ServerUrlEventArgs : EventArgs
{
    public ServerUrlEventArgs(ServerUrlData serverUrlData)
    {
        ServerUrlData = serverUrlData;
    }

    public ServerUrlData ServerUrlData { get; private set; }
}

/// <summary>
/// Every property here has a public setter, unlike ConnectSocialNetworkEventArgs, so any part of
/// the error can be set later or left null.
/// </summary>
public class SocialConnectResponseErrorEventArgs : EventArgs
{
    public SocialConnectFailureReason FailureReason { get; set; }
    public string ErrorMessage { get; set; }
    public string DeviceArmyName { get; set; }
    public string SocialAccountArmyName { get; set; }
}

public class StartGameEventArgs : EventArgs
{
    public StartGameEventArgs(bool playerRegistered)
    {
        PlayerRegistered = playerRegistered;
    }

    public bool PlayerRegistered { get; private set; }
}
