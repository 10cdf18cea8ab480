/*
 * Shows the most recent messages of the current chat channel in a small area and raises
 * NeedExpandChat when its expand button is clicked. Message views are taken from a pool and kept
 * in a first-in-first-out queue capped at four, so adding a fifth message first returns the oldest
 * view to the pool. Chat and button handlers are attached in OnEnable and detached in OnDisable.
 * Show rebuilds the list from the channel history only when some channel is connected, and Hide
 * starts the hide transition and then returns every view to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollapsedChatView : MonoBehaviour
{
    private const int MAX_MESSAGES_COUNT = 4;
    private const string MESSAGE_OBJECT_NAME_TEMPLATE = "MessageTemplate";
    [Tooltip("Represents collapsed chat view layout.")]
    [SerializeField]
    private UILayout messagesAreaLayout;
    [Tooltip("Button which use for expand the chat.")]
    [SerializeField]
    private UIEventButton expandChatButton;
    [Tooltip("Pool root for chat messages.")]
    [SerializeField]
    private Transform poolRoot;
    [Tooltip("Component use for representation of message.")]
    [SerializeField]
    private ChatMessageView messageView;
    [Tooltip("Component responsible for transitioning of UI contents on the page to the shown/hidden state.")]
    [SerializeField]
    private UITransition uiTransition;
    private ObjectPool<ChatMessageView> chatMessageViewsPool;
    /// <summary>
    /// Active message views in arrival order, oldest at the head; every entry came from the pool
    /// and goes back to it through Clear or the cap in AddMessages.
    /// </summary>
    private Queue<ChatMessageView> messagesQueue;

    public event System.Action NeedExpandChat;

    private Dranera.Troopers.Common.ChatChannelType CurrentChannelType
    {
        get { return Chat.Instance.CurrentChatChannelType; }
    }

    void Awake()
    {
        this.chatMessageViewsPool = new ObjectPool<ChatMessageView>(this.messageView, this.poolRoot);
        this.messagesQueue = new Queue<ChatMessageView>();
    }

    void OnEnable()
    {
        this.AddEventHandlers();
    }

    void OnDisable()
    {
        this.RemoveEventHandlers();
    }

    public void Show()
    {
        if (Chat.Instance.HasConnectedChannels)
        {
            this.UpdateCurrentChannel();
        }

        this.uiTransition.Show();
    }

    public void Hide()
    {
        this.uiTransition.Hide();
        this.Clear();
    }

    private void AddEventHandlers()
    {
        Chat.Instance.ChannelUpdated += this.Chat_ChannelUpdated;
        Chat.Instance.ChannelConnected += this.Chat_ChannelConnected;
        this.expandChatButton.Click += this.ExpandChatButton_Click;
    }

    private void RemoveEventHandlers()
    {
        Chat.Instance.ChannelUpdated -= this.Chat_ChannelUpdated;
        Chat.Instance.ChannelConnected -= this.Chat_ChannelConnected;
        this.expandChatButton.Click -= this.ExpandChatButton_Click;
    }

    /// <summary>
    /// Clears first so that a channel switch or reconnect does not mix old and new views;
    /// AddMessages then keeps only the tail, e.g. a history of ten messages leaves messages seven
    /// to ten on screen.
    /// </summary>
    private void UpdateCurrentChannel()
    {
        this.Clear();
        var messages = Chat.Instance.GetCurrentChannelMessages();
        this.AddMessages(messages);
    }

    private void Clear()
    {
        // Returning the views and then emptying the queue must happen together, or a later Clear
        // or cap would put the same view back into the pool twice.
        foreach (var chatMessageView in this.messagesQueue)
        {
            this.chatMessageViewsPool.PutObject(chatMessageView);
        }

        this.messagesQueue.Clear();
    }

    private void AddMessages(IEnumerable<ChatMessage> messages)
    {
        foreach (var message in messages)
        {
            // Checked before each enqueue, so the count never goes above MAX_MESSAGES_COUNT.
            if (this.messagesQueue.Count == MAX_MESSAGES_COUNT)
            {
                var oldestMessage = this.messagesQueue.Dequeue();
                this.chatMessageViewsPool.PutObject(oldestMessage);
            }

            this.SetupMessage(message);
            this.UpdateMessagesQueue();
            this.messagesAreaLayout.Reposition();
        }
    }

    private void SetupMessage(ChatMessage message)
    {
        var messageView = this.chatMessageViewsPool.GetObject(this.messagesAreaLayout.transform);
        messageView.transform.localScale = Vector3.one;
        messageView.Setup(message);
        this.messagesQueue.Enqueue(messageView);
    }

    /// <summary>
    /// Renames views newest first: with the queue A, B, C, D (A oldest), D becomes
    /// MessageTemplate0, C MessageTemplate1, B MessageTemplate2 and A MessageTemplate3.
    /// </summary>
    private void UpdateMessagesQueue()
    {
        var queue = this.messagesQueue.ToArray();
        var index = 0;

        for (var i = queue.Length; i > 0; i--)
        {
            queue[i - 1].gameObject.name = MESSAGE_OBJECT_NAME_TEMPLATE + index;
            index++;
        }
    }

    private void Chat_ChannelUpdated(ChatChannelEventArgs channelConnectedEventArgs)
    {
        // Updates for other channels are ignored, and new messages are appended without rebuilding
        // the list.
        if (channelConnectedEventArgs.ChannelType == this.CurrentChannelType)
        {
            this.AddMessages(channelConnectedEventArgs.Messages);
        }
    }

    private void Chat_ChannelConnected(Dranera.Troopers.Common.ChatChannelType channelType)
    {
        // A connect on the current channel rebuilds the whole list from that channel's history.
        if (channelType == this.CurrentChannelType)
        {
            this.UpdateCurrentChannel();
        }
    }

    private void ExpandChatButton_Click()
    {
        this.OnNeedExpandChat();
    }

    private void OnNeedExpandChat()
    {
        var expandChat = this.NeedExpandChat;
        if (expandChat != null)
        {
            expandChat();
        }
    }
}
