/*
 * Holds the Game Center and Google Play connections and exposes only those the game config allows
 * on this device. Availability is judged from the device locale's country code and the OS string.
 * Enumeration rebuilds that filtered list on every call. Events from the connections that were
 * available at construction are merged into one set of connect, disconnect and failure events.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers;
using System.Linq;

public sealed class SocialConnections : IEnumerable<SocialConnection>
{
  private readonly List<SocialConnection> connections;

  public SocialConnections(AuthorizationController authorizationController)
  {
    connections = new List<SocialConnection>()
    {
      new SocialConnection(SocialNetworkManager.GameCenterManager, authorizationController.GameCenterAuthorizationController, new GameCenterConfiguration()),
      new SocialConnection(SocialNetworkManager.GooglePlayManager, authorizationController.GooglePlayAuthorizationController, new GooglePlayConfiguration()),
    };

    // Availability is checked only once here. A network that becomes available later is
    // enumerated, but its events are not forwarded.
    foreach (SocialConnection socialConnection in GetAvailableSocialConnections())
    {
      socialConnection.ConnectSucceeded += SocialConnection_ConnectSucceeded;
      socialConnection.DisconnectSucceeded += SocialConnection_DisconnectSucceeded;
      socialConnection.ConnectFailed += SocialConnection_ConnectFailed;
    }
  }

  public event Action ConnectSucceeded;

  public event Action ConnectFailed;

  public event Action<EventArgs> DisconnectSucceeded;

  public bool HasConnectedSocialNetworks
  {
		get
		{
			// Uses this class's enumerator, so only networks available right now count.
			return this.Any(item => item.IsConnected);
		}
  }

  public bool IsConnected(SocialNetworkName socialNetworkName)
  {
    // Unlike HasConnectedSocialNetworks, this searches the full list without the availability
    // filter.
    return connections.Exists(connection => (connection.SocialNetworkInfo.Name == socialNetworkName) && connection.IsConnected);
  }

  public IEnumerator<SocialConnection> GetEnumerator()
  {
    // Builds a fresh list on every call, so the availability check runs again each time and two
    // enumerations may return different sets.
    List<SocialConnection> availableConnections = GetAvailableSocialConnections();
    return availableConnections.GetEnumerator();
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }

  private List<SocialConnection> GetAvailableSocialConnections()
  {
	List<SocialConnection> availableConnections = new List<SocialConnection>();

	// Keeps the order of the connections list, with Game Center first.
	for(int i = 0; i < connections.Count; i++)
    {
		SocialConnection socialConnection = connections[i];
		if(IsSocialNetworkAvailable(socialConnection.SocialNetworkInfo.Name))
		{
			availableConnections.Add(socialConnection);
		}
    }
    
    return availableConnections;
  }

  private bool IsSocialNetworkAvailable(SocialNetworkName socialNetworkName)
  {
	// Creates a new provider and reads the device values again for each network on every call.
	GameConfigProvider gameConfigProvider = new GameConfigProvider();

	string deviceLocaleCountryCode = DeviceLocationWrapper.GetDeviceLocaleCountryCode();
	string deviceSystemVersion = UnityEngine.SystemInfo.operatingSystem;

	return gameConfigProvider.IsSocialNetworkAvailable(socialNetworkName, deviceLocaleCountryCode, deviceSystemVersion);
  }

  private SocialConnection GetSocialConnection(SocialNetworkName socialNetworkName)
  {
    return connections.Find(connection => connection.SocialNetworkInfo.Name == socialNetworkName);
  }

  private void SocialConnection_ConnectSucceeded()
  {
    OnConnectSucceeded();
  }

  private void SocialConnection_DisconnectSucceeded(EventArgs e)
  {
    OnDisconnectSucceeded(e);
  }

  private void SocialConnection_ConnectFailed()
  {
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
