/*
 * Provides one lazily created manager per social network. Each manager wraps its network object
 * and forwards that network's login-success and error events. Login state, the player, and log-in
 * and log-out calls pass straight through to the wrapped network.
 */
using System;
using Dranera.Troopers;

public sealed class SocialNetworkManager
{
  private static SocialNetworkManager gameCenterManager;
  private static SocialNetworkManager googlePlayManager;
  
  private readonly ISocialNetwork socialNetwork;
  
  public event Action<SocialNetworkAccessData> LoginSucceed;
  public event Action<SocialNetworkErrorEventArgs> ErrorOccurred;
  
  /// <summary>
  /// The constructor is private, so instances come only from the two static properties, one per
  /// network.
  /// </summary>
  private SocialNetworkManager(ISocialNetwork socialNetwork)
  {
    this.socialNetwork = socialNetwork;
    
    // Handlers are attached before StartInitialization so that any event raised during
    // initialization is forwarded.
    AddSocialEventHandlers();
	socialNetwork.StartInitialization();
  }

  public static SocialNetworkManager GameCenterManager
  {
    get
    {
      // Created on first access and reused after that, so every caller shares one instance and its
      // event subscribers.
      if (gameCenterManager == null)
      {
        gameCenterManager = new SocialNetworkManager(new GameCenterSocialNetwork());
      }

      return gameCenterManager;
    }
  }

  public static SocialNetworkManager GooglePlayManager
  {
    get
    {
      if (googlePlayManager == null)
      {
        googlePlayManager = new SocialNetworkManager(new GooglePlaySocialNetwork());
      }

      return googlePlayManager;
    }
  }

  public SocialNetworkUser Player
  {
    get
    {
      return socialNetwork.Player;
    }
  }
  
  public bool IsLoggedIn
  {
    get
    {
      return socialNetwork.IsLoggedIn;
    }
  }
  
  public void LogIn()
  {
    socialNetwork.LogIn();
  }
  
  public void LogOut()
  {
    socialNetwork.LogOut();
  }

  
  private void AddSocialEventHandlers()
  {
    socialNetwork.LoginSucceed += SocialNetwork_LoginSucceed;
    socialNetwork.ErrorOccurred += SocialNetwork_ErrorOccurred;
  }
       
  /// <summary>
  /// Passes the network's access data on to this manager's subscribers unchanged.
  /// </summary>
  private void SocialNetwork_LoginSucceed(SocialNetworkAccessData token)
  {
    OnLoginSucceed(token);
  }
  
  private void SocialNetwork_ErrorOccurred(SocialNetworkErrorEventArgs e)
  {
    OnErrorOccurred(e);
  }
  
  private void OnLoginSucceed(SocialNetworkAccessData token)
  {
    if (LoginSucceed != null)
    {
      LoginSucceed(token);
    }
  }
  
  private void OnErrorOccurred(SocialNetworkErrorEventArgs e)
  {
    if (ErrorOccurred != null)
    {
      ErrorOccurred(e);
    }
  }
}
