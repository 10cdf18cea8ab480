/*
 * Wraps a Photon Chat client in a persistent singleton. It connects after login or registration,
 * subscribes to the channels sent with the player data, and exchanges messages serialized as
 * ChatMessage objects. Start creates the client and hooks the authorization events. Those events
 * call Initialize, which stores the channel list and connects with a custom auth token.
 * OnConnected then subscribes to every channel, while OnSubscribed and OnGetMessages map Photon
 * channel names back to ChatChannelType and raise ChannelConnected or ChannelUpdated. Update calls
 * Service every frame, which is what delivers these callbacks.
 */
using ExitGames.Client.Photon.Chat;
using ExitGames.Client.Photon;
using Dranera.Troopers.Common;
using Dranera.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Unity.Common.Core;
using UnityEngine;

public class Chat : PersistentGenericSingleton<Chat>, IChatClientListener
{
    /// <summary>
    /// Messages travel as strings produced here, so publishing and reading must both go through
    /// this same serializer.
    /// </summary>
    private readonly IDataSerializer serializer = new TroopersSerializer();
    /// <summary>
    /// Stays null until Initialize runs, and every channel lookup and OnConnected read it.
    /// </summary>
    private IEnumerable<ChatChannelInfo> availableChatChannels;
    /// <summary>
    /// Starts at the enum's default value, and Connect uses it to pick the chat region, so that
    /// type must be in the channel list.
    /// </summary>
    private ChatChannelType currentChatChannelType;
    /// <summary>
    /// Passed to Subscribe as the number of history messages per channel; -1 asks Photon Chat for
    /// all available history.
    /// </summary>
    private int historyLengthToFetch = -1;
    private ChatClient chatClient;

    public event Action<ChatChannelEventArgs> ChannelUpdated;
    public event Action<ChatChannelType> ChannelConnected; 

    public bool IsEnabled
    {
        get { return ScriptableSingleton<FeatureConfiguration>.Instance.IsChatEnabled; }
    }

    public ChatChannelType CurrentChatChannelType
    {
        get { return currentChatChannelType; }
    }

    public bool HasConnectedChannels
    {
        // Builds the full connected list just to count it; chatClient exists only if chat was
        // enabled at Start.
        get { return GetConnectedChannels().Count() > 0; }
    }

    private AuthorizationController AuthorizationController
    {
        get { return GameContext.Game.AuthorizationController; }
    }

    private Player Player
    {
        get { return GameContext.Game.Player; }
    }

    private void Start()
    {
        if (IsEnabled)
        {
            chatClient = new ChatClient(this);

            AuthorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
            AuthorizationController.RegistrationSucceeded += AuthorizationController_RegistrationSucceeded;
        }
    }

    private void OnApplicationFocus(bool focus)
    {
        if (IsEnabled)
        {
            // Reconnects only when focus is gained, the client is not connected and an auth token
            // exists; Connect itself also refuses unless the state is Uninitialized or
            // Disconnected.
            Action reconnectToChatAction = () =>
            {
                if (focus && chatClient.State != ChatState.ConnectedToFrontEnd && !string.IsNullOrEmpty(AuthorizationContext.AuthToken))
                {
                    Connect(Player.Identity.GameId);
                }
            };

            // The check runs two frames after the focus change rather than inside the callback.
            var actionSequence = new List<ExecutingAction>
            {
                new WaitFramesAction(2),
                new FunctionalityAction(reconnectToChatAction)
            };

            ExecutingAction.ExecuteSequence(actionSequence);
        }
    }

    private void OnApplicationQuit()
    {
        if (IsEnabled && chatClient != null)
        {
            chatClient.Disconnect();
        }
    }

    private void Update()
    {
        if (IsEnabled && chatClient != null)
        {
            // Without this per-frame call no messages are sent or received and no listener
            // callbacks fire.
            chatClient.Service();
        }
    }

    public IEnumerable<ChatChannelType> GetConnectedChannels()
    {
        var result = new List<ChatChannelType>();
        // Throws InvalidOperationException if the client holds a subscribed name that
        // availableChatChannels lacks.
        foreach (var channelName in chatClient.PublicChannels.Keys)
        {
            var connectedChannel = GetChatChannelType(channelName);
            result.Add(connectedChannel);
        }

        return result;
    }

    public IEnumerable<ChatMessage> GetCurrentChannelMessages()
    {
        ChatChannel channel = null;
        var currentChannel = GetChatChannel(CurrentChatChannelType);
        // Returns an empty list when the client is not subscribed to the current channel's name.
        if (chatClient.TryGetChannel(currentChannel.Name, out channel))
        {
            return channel.Messages.Select(m => StringToMessage(m.ToString()));
        }

        return new List<ChatMessage>();
    }

    public void PublishMessage(string message)
    {
        // Avatar and rarity come from the army's best soldier, and the timestamp comes from server
        // time rather than local time.
        var chatMessage = new ChatMessage
        {
            Message = message,
            UserName = Player.Identity.Name,
            Avatar = new ChatMessageAvatarData
            {
                AvatarName = SoldierUtils.GetTrooperAvatarSpriteName(Player.Army.BestSoldier),
                Rarity = Player.Army.BestSoldier.Rarity
            },
            Time = ServerTime.UtcNow
        };

        var channel = GetChatChannel(currentChatChannelType);
        chatClient.PublishMessage(channel.Name, MessageToString(chatMessage));
    }

    public bool CanChat()
    {
        return IsEnabled && chatClient.CanChat;
    }

    public void SelectCurrentChannel(ChatChannelType channelType)
    {
        // A type that is not currently subscribed is ignored, leaving the selection unchanged.
        if (HasConnectedChannels)
        {
            var connectedChannels = GetConnectedChannels();
            if (connectedChannels.Contains(channelType))
            {
                currentChatChannelType = channelType; 
            }
        }
    }

    public void DebugReturn(DebugLevel level, string message)
    {
        Debug.Log(level + ": " + message);
    }

    public void OnConnected()
    {
        // Subscribes to all known channels in one call, then marks the user online.
        var channelNames = availableChatChannels.Select(channel => channel.Name).ToArray();
        chatClient.Subscribe(channelNames, historyLengthToFetch); 
        chatClient.SetOnlineStatus(ChatUserStatus.Online);
    }

    public void OnDisconnected()
    {
    }

    public void OnChatStateChange(ChatState state)
    {
    }

    public void OnGetMessages(string channelName, string[] senders, object[] messages)
    {
        var channelType = GetChatChannelType(channelName);
        // Senders are ignored; the sender's name travels inside each serialized ChatMessage.
        var channelArgs = new ChatChannelEventArgs(channelType, messages.Select(m => StringToMessage(m.ToString())));
        OnChannelUpdated(channelArgs);
    }

    public void OnPrivateMessage(string sender, object message, string channelName)
    {
    }

    public void OnSubscribed(string[] channels, bool[] results)
    {
        // The results array is not consulted, so each listed channel raises ChannelConnected.
        foreach (var channelName in channels)
        {
            var channelType = GetChatChannelType(channelName);
            OnChannelConnected(channelType); 
        }
    }

    public void OnUnsubscribed(string[] channels)
    {
    }

    public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
    {
    }

    private void Initialize(string profileId, IEnumerable<ChatChannelInfo> chatChannels)
    {
        availableChatChannels = chatChannels;
        // A null channel list skips connecting, so no chat starts for that login.
        if (availableChatChannels != null)
        {
            Connect(profileId);
        }
    }

    private void Connect(string playerId)
    {
        if (chatClient.State == ChatState.Uninitialized || chatClient.State == ChatState.Disconnected)
        {
            string appId = ChatSettings.Instance.AppId;
            var authParameter = new AuthenticationValues(playerId);
            authParameter.AuthType = CustomAuthenticationType.Custom;
            // The player's auth token is passed as a custom authentication parameter alongside the
            // player id.
            authParameter.AddAuthParameter(Constants.PhotonChatLoginTokenParameter, AuthorizationContext.AuthToken);

            // Throws if the current channel type is absent from the channel list, before any
            // connection is attempted.
            var currentChannel = GetChatChannel(currentChatChannelType);
            chatClient.ChatRegion = currentChannel.ServerRegion.GetChatRegion();
            // The app version from configuration is sent as the chat app version.
            chatClient.Connect(appId, ConfigurationManager<AppConfiguration>.Configuration.Version, authParameter);
        }
    }

    private ChatChannelInfo GetChatChannel(ChatChannelType chatChannelType)
    {
        // The first match wins if several entries share a type.
        var chat = availableChatChannels.FirstOrDefault(item => item.Type == chatChannelType);
        if (chat == null)
        {
            throw new InvalidOperationException(string.Format("Chat channels does not contains channel with type {0}", chatChannelType));
        }

        return chat;
    }

    private ChatChannelType GetChatChannelType(string channelName)
    {
        var chat = availableChatChannels.FirstOrDefault(item => item.Name == channelName);
        if (chat == null)
        {
            throw new InvalidOperationException(string.Format("Chat channels does not contains channel with name {0}", channelName));
        }

        return chat.Type;
    }

    private string MessageToString(ChatMessage message)
    {
        return serializer.Serialize(message);
    }

    private ChatMessage StringToMessage(string message)
    {
        return serializer.Deserialize<ChatMessage>(message);
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs args)
    {
        Initialize(args.PlayerData.Id, args.PlayerData.ChatChannelsData.ChatChannels);
    }

    private void AuthorizationController_RegistrationSucceeded(RegistrationSucceededEventArgs args)
    {
        Initialize(args.PlayerData.Id, args.PlayerData.ChatChannelsData.ChatChannels);
    }

    private void OnChannelUpdated(ChatChannelEventArgs args)
    {
        // Copying the delegate first means an unsubscribe between the null check and the call
        // cannot cause a null invocation.
        Action<ChatChannelEventArgs> channelUpdated = ChannelUpdated;
        if (channelUpdated != null)
        {
            channelUpdated(args);
        }
    }

    private void OnChannelConnected(ChatChannelType channelType)
    {
        Action<ChatChannelType> channelConnected = ChannelConnected;
        if (channelConnected != null)
        {
            channelConnected(channelType);
        }
    }
}
