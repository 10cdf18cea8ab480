// Stand-in for Photon Chat: an in-process chat client. Every client in the process shares one set of
// public channels; results reach the listener from Service, as they would from the chat server.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon.Chat
{
    /// <summary>
    /// Connects, subscribes to public channels and publishes to them. A published message reaches every
    /// connected client subscribed to its channel (the sender too) on that client's next Service; each
    /// channel keeps its last messages in a store shared by the process, and a new subscriber gets them.
    /// </summary>
    public class ChatClient
    {
        /// <summary>
        /// The most messages a channel keeps for the clients that subscribe later.
        /// </summary>
        private const int MaxHistoryLength = 100;

        private static readonly object Sync = new object();
        private static readonly Dictionary<string, List<KeyValuePair<string, object>>> History =
            new Dictionary<string, List<KeyValuePair<string, object>>>();
        private static readonly List<ChatClient> ConnectedClients = new List<ChatClient>();

        private readonly IChatClientListener listener;
        private readonly Queue<Action> callbacks = new Queue<Action>();
        private readonly HashSet<string> subscriptions = new HashSet<string>();
        private readonly Dictionary<string, ChatChannel> publicChannels = new Dictionary<string, ChatChannel>();

        public ChatClient(IChatClientListener listener)
        {
            if (listener == null)
            {
                throw new ArgumentNullException("listener");
            }

            this.listener = listener;
            State = ChatState.Uninitialized;
        }

        public ChatState State { get; private set; }

        public string ChatRegion { get; set; }

        public string UserId { get; private set; }

        public bool CanChat
        {
            get { return State == ChatState.ConnectedToFrontEnd; }
        }

        /// <summary>
        /// The channels this client is subscribed to, by name.
        /// </summary>
        public Dictionary<string, ChatChannel> PublicChannels
        {
            get { return publicChannels; }
        }

        /// <summary>
        /// Starts connecting as the user that authValues names; the next Service completes it.
        /// </summary>
        public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
        {
            if (State != ChatState.Uninitialized && State != ChatState.Disconnected)
            {
                listener.DebugReturn(DebugLevel.WARNING, "Connect called while the client is " + State + ".");
                return false;
            }

            if (authValues == null || string.IsNullOrEmpty(authValues.UserId))
            {
                listener.DebugReturn(DebugLevel.ERROR, "Connect needs AuthenticationValues with a UserId.");
                return false;
            }

            UserId = authValues.UserId;
            State = ChatState.ConnectingToFrontEnd;
            Enqueue(() =>
            {
                lock (Sync)
                {
                    ConnectedClients.Add(this);
                }

                State = ChatState.ConnectedToFrontEnd;
                listener.OnChatStateChange(State);
                listener.OnConnected();
            });
            return true;
        }

        /// <summary>
        /// Leaves every channel at once and drops the results not yet delivered; the next Service tells
        /// the listener.
        /// </summary>
        public void Disconnect()
        {
            if (State == ChatState.Uninitialized || State == ChatState.Disconnected)
            {
                return;
            }

            lock (Sync)
            {
                ConnectedClients.Remove(this);
                subscriptions.Clear();
                callbacks.Clear();
            }

            publicChannels.Clear();
            State = ChatState.Disconnected;
            Enqueue(() =>
            {
                listener.OnChatStateChange(ChatState.Disconnected);
                listener.OnDisconnected();
            });
        }

        /// <summary>
        /// Delivers to the listener the results that were waiting when it was called.
        /// </summary>
        public void Service()
        {
            int count;
            lock (Sync)
            {
                count = callbacks.Count;
            }

            for (int i = 0; i < count; i++)
            {
                Action next;
                lock (Sync)
                {
                    if (callbacks.Count == 0)
                    {
                        return;
                    }

                    next = callbacks.Dequeue();
                }

                next();
            }
        }

        /// <summary>
        /// Subscribes to the channels; the listener gets OnSubscribed, then each channel's last messages
        /// (all that it keeps when messagesFromHistory is negative, none when it is 0).
        /// </summary>
        public bool Subscribe(string[] channels, int messagesFromHistory)
        {
            if (!CanChat)
            {
                listener.DebugReturn(DebugLevel.ERROR, "Subscribe called while not connected.");
                return false;
            }

            if (channels == null || channels.Length == 0)
            {
                listener.DebugReturn(DebugLevel.WARNING, "Subscribe called without channels.");
                return false;
            }

            var histories = new List<KeyValuePair<string, object>>[channels.Length];
            lock (Sync)
            {
                for (int i = 0; i < channels.Length; i++)
                {
                    subscriptions.Add(channels[i]);
                    histories[i] = GetHistory(channels[i], messagesFromHistory);
                }

                callbacks.Enqueue(() =>
                {
                    foreach (string name in channels.Where(name => !publicChannels.ContainsKey(name)))
                    {
                        publicChannels.Add(name, new ChatChannel(name));
                    }

                    listener.OnSubscribed(channels, channels.Select(name => true).ToArray());
                    for (int i = 0; i < channels.Length; i++)
                    {
                        if (histories[i].Count > 0)
                        {
                            Receive(channels[i], histories[i].Select(m => m.Key).ToArray(), histories[i].Select(m => m.Value).ToArray());
                        }
                    }
                });
            }

            return true;
        }

        public bool Unsubscribe(string[] channels)
        {
            if (!CanChat || channels == null || channels.Length == 0)
            {
                return false;
            }

            lock (Sync)
            {
                subscriptions.ExceptWith(channels);
                callbacks.Enqueue(() =>
                {
                    foreach (string name in channels)
                    {
                        publicChannels.Remove(name);
                    }

                    listener.OnUnsubscribed(channels);
                });
            }

            return true;
        }

        /// <summary>
        /// Sends the message to a channel this client is subscribed to.
        /// </summary>
        public bool PublishMessage(string channelName, object message)
        {
            if (!CanChat)
            {
                listener.DebugReturn(DebugLevel.ERROR, "PublishMessage called while not connected.");
                return false;
            }

            string sender = UserId;
            lock (Sync)
            {
                if (!subscriptions.Contains(channelName))
                {
                    listener.DebugReturn(DebugLevel.ERROR, "PublishMessage to the unsubscribed channel " + channelName + ".");
                    return false;
                }

                List<KeyValuePair<string, object>> history;
                if (!History.TryGetValue(channelName, out history))
                {
                    history = new List<KeyValuePair<string, object>>();
                    History.Add(channelName, history);
                }

                history.Add(new KeyValuePair<string, object>(sender, message));
                if (history.Count > MaxHistoryLength)
                {
                    history.RemoveAt(0);
                }

                foreach (ChatClient client in ConnectedClients.Where(c => c.subscriptions.Contains(channelName)))
                {
                    ChatClient receiver = client;
                    receiver.callbacks.Enqueue(() => receiver.Receive(channelName, new[] { sender }, new[] { message }));
                }
            }

            return true;
        }

        /// <summary>
        /// The status would go to the users who follow this one; this chat keeps no friend lists, so it
        /// goes to no one.
        /// </summary>
        public bool SetOnlineStatus(int status)
        {
            return CanChat;
        }

        public bool TryGetChannel(string channelName, out ChatChannel channel)
        {
            return publicChannels.TryGetValue(channelName, out channel);
        }

        private static List<KeyValuePair<string, object>> GetHistory(string channelName, int length)
        {
            List<KeyValuePair<string, object>> history;
            if (length == 0 || !History.TryGetValue(channelName, out history))
            {
                return new List<KeyValuePair<string, object>>();
            }

            int skipped = length < 0 ? 0 : Math.Max(0, history.Count - length);
            return history.Skip(skipped).ToList();
        }

        private void Enqueue(Action callback)
        {
            lock (Sync)
            {
                callbacks.Enqueue(callback);
            }
        }

        private void Receive(string channelName, string[] senders, object[] messages)
        {
            ChatChannel channel;
            if (!publicChannels.TryGetValue(channelName, out channel))
            {
                return;
            }

            channel.Add(senders, messages);
            listener.OnGetMessages(channelName, senders, messages);
        }
    }
}
