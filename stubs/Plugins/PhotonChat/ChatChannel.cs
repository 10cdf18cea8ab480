// Stand-in for Photon Chat: a subscribed channel and the messages its client received on it.
using System.Collections.Generic;

namespace ExitGames.Client.Photon.Chat
{
    /// <summary>
    /// A channel as one client sees it: its name and the messages received since subscribing (history
    /// included), each with its sender.
    /// </summary>
    public class ChatChannel
    {
        private readonly List<string> senders = new List<string>();
        private readonly List<object> messages = new List<object>();

        public ChatChannel(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public List<string> Senders
        {
            get { return senders; }
        }

        public List<object> Messages
        {
            get { return messages; }
        }

        internal void Add(string[] newSenders, object[] newMessages)
        {
            senders.AddRange(newSenders);
            messages.AddRange(newMessages);
        }
    }
}
