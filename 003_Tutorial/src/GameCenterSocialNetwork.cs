/*
 * Game Center version of the social network contract that can never log in. IsLoggedIn is always
 * false. Player, LogIn and LogOut throw NotImplementedException. Initialization and help
 * notifications do nothing. Callers must check IsLoggedIn before reading Player.
 */
using System;
using Dranera.Troopers.Common.ServerCommands.LoginCommands;
using System.Security.Cryptography;

public sealed class GameCenterSocialNetwork : ISocialNetwork
{
  public GameCenterSocialNetwork()
  {
  }

  public event Action<SocialNetworkErrorEventArgs> ErrorOccurred;

  public event Action<SocialNetworkAccessData> LoginSucceed;

  public bool IsLoggedIn
  {
    get
    {
      return false;
    }
  }

  public SocialNetworkUser Player
  {
    get
    {
      throw new NotImplementedException("Game Center implemented only for IOS platform");
    }
  }

  public void StartInitialization()
  {
  }

  public void LogIn()
  {
    throw new NotImplementedException("Game Center Login implemented only for IOS platform");
  }

  public void LogOut()
  {
    throw new NotImplementedException("Game Center LogOut implemented only for IOS platform");
  }

  public void NotifyUserAboutHelp(string userId, string message)
  {
  }

  private void OnErrorOccurred(SocialNetworkErrorEventArgs e)
  {
    if (ErrorOccurred != null)
    {
      ErrorOccurred(e);
    }
  }

  /// <summary>
  /// LoginSucceed takes the base access-data type, so the Game Center data is passed through
  /// unchanged.
  /// </summary>
  private void OnLoginSucceed(GameCenterAccessData data)
  {
    if (LoginSucceed != null)
    {
      LoginSucceed(data);
    }
  }
}
