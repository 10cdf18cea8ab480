// Photon Chat type (from the client's tree, compiled here because ChatClient and IChatClientListener use it).
namespace ExitGames.Client.Photon.Chat {
	public enum ChatState {
		/// <summary>
		/// Uninitialized is zero. The remaining states follow the listed connection sequence.
		/// </summary>
		Uninitialized,
		ConnectingToNameServer,
		ConnectedToNameServer,
		Authenticating,
		Authenticated,
		DisconnectingFromNameServer,
		ConnectingToFrontEnd,
		ConnectedToFrontEnd,
		DisconnectingFromFrontEnd,
		QueuedComingFromFrontEnd,
		Disconnecting,
		Disconnected
	}
}
