// Stand-in for Photon Chat: the callbacks that ChatClient.Service delivers to its listener.
namespace ExitGames.Client.Photon.Chat
{
    /// <summary>
    /// Receives a chat client's results; every call arrives from ChatClient.Service.
    /// </summary>
    public interface IChatClientListener
    {
        void DebugReturn(DebugLevel level, string message);

        void OnDisconnected();

        void OnConnected();

        void OnChatStateChange(ChatState state);

        void OnGetMessages(string channelName, string[] senders, object[] messages);

        void OnSubscribed(string[] channels, bool[] results);

        void OnUnsubscribed(string[] channels);
    }
}
