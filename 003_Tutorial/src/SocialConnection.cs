/*
 * Wraps one social network's authorization controller and manager in a simple connect and
 * disconnect interface. Connect and Disconnect go through the authorization controller. Connection
 * state and the player are read straight from the manager, and display info and reward come from
 * the configuration. Authorization events are raised again as this class's own events, and any
 * error is reported as a plain connect failure.
 */
using System;

public sealed class SocialConnection
{
  private readonly SocialNetworkManager socialNetworkManager;
  private readonly SocialNetworkAuthorizationController authorizationController;
  private readonly ISocialConnectionConfiguration config;

  public SocialConnection(SocialNetworkManager socialNetworkManager, SocialNetworkAuthorizationController authorizationController, ISocialConnectionConfiguration config)
  {
    this.socialNetworkManager = socialNetworkManager;
    this.authorizationController = authorizationController;
    this.config = config;

    // Each SocialConnection built over the same authorization controller adds its own set of
    // handlers, which stay attached for as long as that controller holds them.
    authorizationController.ConnectSuccessful += AuthorizationController_ConnectSuccessful;
    authorizationController.LoggedOut += AuthorizationController_LoggedOut;
    authorizationController.ConnectFailed += AuthorizationController_ConnectFailed;
    authorizationController.ErrorOccurred += AuthorizationController_ErrorOccurred;
  }

  public event Action ConnectSucceeded;

  public event Action ConnectFailed;

  public event Action<EventArgs> DisconnectSucceeded;

	public int FirstConnectRewardGold
	{
		get
		{
			return config.ConnectRewardGold;
		}
	}

  public SocialNetworkUser Player
  {
    get
    {
      // With the Game Center manager this getter throws, so check IsConnected first.
      return socialNetworkManager.Player;
    }
  }

  public bool IsConnected
  {
    get
    {
      return socialNetworkManager.IsLoggedIn;
    }
  }

  public SocialNetworkInfo SocialNetworkInfo
  {
    get
    {
      return config.SocialNetworkInfo;
    }
  }

  public void Connect()
  {
    authorizationController.Connect();
  }

  public void Disconnect()
  {
    authorizationController.Logout();
  }

  private void AuthorizationController_ConnectSuccessful()
  {
    OnConnectSucceeded();
  }

  private void AuthorizationController_LoggedOut(EventArgs e)
  {
    OnDisconnectSucceeded(e);
  }

  private void AuthorizationController_ConnectFailed()
  {
    OnConnectFailed();
  }

  private void AuthorizationController_ErrorOccurred(SocialNetworkErrorEventArgs e)
  {
    // The error details are dropped; listeners only learn that connecting failed.
    OnConnectFailed();
  }

  private void OnConnectSucceeded()
  {
    if (ConnectSucceeded != null)
    {
      ConnectSucceeded();
    }
  }

  private void OnDisconnectSucceeded(EventArgs e)
  {
    if (DisconnectSucceeded != null)
    {
      DisconnectSucceeded(e);
    }
  }

  private void OnConnectFailed()
  {
    if (ConnectFailed != null)
    {
      ConnectFailed();
    }
  }
}
