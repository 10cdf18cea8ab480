using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class ExpandedChatView : MonoBehaviour
{
    private const int UPDATE_MESSAGE_TIMESTAMP_SECONDS = 60;
    private const int CHAT_HISTORY_LENGTH = 50;
    private const float UI_ROOT_HEIGHT = 1500f;
    private const int MAX_MESSAGE_SYMBOLS_COUNT = 250;

    [Tooltip("Collapse chat button.")]
    [SerializeField]
    private UIEventButton closeButton;
    [Tooltip("Layout for chat channels.")]
    [SerializeField]
    private UILayout chatChannelsLayout;
    [Tooltip("Pool root for chat channels.")]
    [SerializeField]
    private Transform channelsPoolRoot;
    [SerializeField]
    private ChatChannelView chatChannelViewPrefab;
    [Tooltip("Send message button.")]
    [SerializeField]
    private UIEventButton sendMessageButton;
    [Tooltip("Collapse chat view. This is fake button. Collapse chat when click to non-chat area.")]
    [SerializeField]
    private UIEventButton collapseButton;
    [Tooltip("Layout for chat messages.")]
    [SerializeField]
    private UILayout chatMessagesLayout;
    [Tooltip("Pool root for chat messages.")]
    [SerializeField]
    private Transform messagesPoolRoot;
    [Tooltip("Chat mesage view prefab.")]
    [SerializeField]
    private DetailedChatMessageView chatMessageViewPrefab;
    [Tooltip("Scroll view with messages.")]
    [SerializeField]
    private UIScrollView scrollView;
    [Tooltip("Component responsible for transitioning of UI contents on the page to the shown/hidden state.")]
    [SerializeField]
    private UITransition uiTransition;
    [Tooltip("Component represents general layout controller for chat.")]
    [SerializeField]
    private UIRepositionController repositionController;
    [Tooltip("Widget using for setup max length of message.")]
    [SerializeField]
    private UIWidget messagesArea;

    private TouchScreenKeyboard keyboard;

    // Time gap between when keyboard call OnScreen method (show) and when keyboard really shows and we can get Keyboard height.
    private Coroutine waitKeyboarCoroutine;
    private ObjectPool<DetailedChatMessageView> chatMessageViewsPool;
    private ObjectPool<ChatChannelView> chatChannelViewsPool;
    private readonly List<DetailedChatMessageView> chatMessageViews = new List<DetailedChatMessageView>();
    private readonly List<ChatChannelView> chatChannelViews = new List<ChatChannelView>();
    private string debugInput = string.Empty;

    public event System.Action CloseButtonClick;

    private Dranera.Troopers.Common.ChatChannelType CurrentChannelType
    {
        get { return Chat.Instance.CurrentChatChannelType; }
    }

    void Awake()
    {
        this.chatMessageViewsPool = new ObjectPool<DetailedChatMessageView>(this.chatMessageViewPrefab, this.messagesPoolRoot);
        this.chatChannelViewsPool = new ObjectPool<ChatChannelView>(this.chatChannelViewPrefab, this.channelsPoolRoot);
    }

    void OnEnable()
    {
        this.AddEventHandlers();
    }

    void OnDisable()
    {
        this.RemoveEventHandlers();
        if (this.keyboard != null)
        {
            this.keyboard.active = false;
            this.keyboard = null;
        }
    }

    private void Start()
    {
        this.closeButton.Click += this.CloseButton_Click;
        this.collapseButton.Click += this.CloseButton_Click;
        this.sendMessageButton.Click += this.MessageButton_Click;
    }

    private void OnGUI()
    {
        if (Application.isEditor)
        {
            debugInput = GUI.TextArea(new Rect(Screen.width / 2 - 100, Screen.height - CHAT_HISTORY_LENGTH, 200, 50), debugInput);
        }
    }

    private void Update()
    {
        if (this.keyboard != null)
        {
            if (this.keyboard.active)
            {
                this.CheckAndClampKeyboardText();
            }
            else if (this.keyboard.done)
            {
                this.CheckAndClampKeyboardText();
                string input = this.keyboard.text;

                if (!string.IsNullOrEmpty(input))
                {
                    string replacedEmptyString = Regex.Replace(input, @"^\s*$[\r\n]*", string.Empty, RegexOptions.Multiline);
                    string trimMessage = replacedEmptyString.Trim();
                    Chat.Instance.PublishMessage(trimMessage);
                }

                this.ResetKeyboard();
            }
            else if (this.keyboard.wasCanceled)
            {
                this.ResetKeyboard();
            }
        }
    }

    public void Show()
    {
        this.Setup();
        this.uiTransition.Show();
        StartCoroutine("UpdateMessageTimeStamps");
    }

    public void Hide()
    {
        this.StopCoroutine("UpdateMessageTimeStamps");
        this.uiTransition.Hide();
        this.ClearMessages();
    }

    private void AddEventHandlers()
    {
        Chat.Instance.ChannelUpdated += this.Chat_ChannelUpdated;
        Chat.Instance.ChannelConnected += this.Chat_ChannelConnected;
    }

    private void RemoveEventHandlers()
    {
        Chat.Instance.ChannelUpdated -= this.Chat_ChannelUpdated;
        Chat.Instance.ChannelConnected -= this.Chat_ChannelConnected;
    }

    private void ClearMessages()
    {
        foreach (var receivedMessage in chatMessageViews)
        {
            receivedMessage.Hide();
            chatMessageViewsPool.PutObject(receivedMessage);
        }

        this.chatMessageViews.Clear();
    }

    private void ClearChannels()
    {
        foreach (var chatChannelView in chatChannelViews)
        {
            chatChannelView.Selected -= ChatChannelView_Selected;
            chatChannelViewsPool.PutObject(chatChannelView);
        }

        this.chatChannelViews.Clear();
    }

    private void ClearAll()
    {
        this.ClearMessages();
        this.ClearChannels();
    }

    private void Setup()
    {
        if (Chat.Instance.CanChat())
        {
            this.SetupChannels();
            this.UpdateCurrentChannel();
        }
    }

    private void SetupChannels()
    {
        this.ClearChannels();
        var connectedChannels = Chat.Instance.GetConnectedChannels().ToList();

        foreach (var channelType in connectedChannels)
        {
            var channelView = this.GetChannelView(channelType);
            channelView.SetState(channelView.ChannelType == this.CurrentChannelType);
            this.chatChannelViews.Add(channelView);
        }

        this.chatChannelsLayout.Reposition();
        this.repositionController.Reposition();
        this.scrollView.SetDragAmount(0f, 1f, false);
    }

    private void UpdateCurrentChannel()
    {
        this.ClearMessages();

        if (Chat.Instance.CanChat() && Chat.Instance.HasConnectedChannels)
        {
            var messages = Chat.Instance.GetCurrentChannelMessages().ToList();
            var messagesCount = messages.Count;
            messages = messages.Skip(Mathf.Max(0, messagesCount - CHAT_HISTORY_LENGTH)).ToList();

            foreach (var message in messages)
            {
                var messageView = this.GetChatMessageView(message);
                this.chatMessageViews.Add(messageView);
                messageView.Show(true);
            }
        }

        this.chatMessagesLayout.Reposition();
        this.repositionController.Reposition();
        this.scrollView.SetCentered();
        this.scrollView.ResetPosition();
    }

    private void AddMessage(ChatMessage message)
    {
        var messageView = this.GetChatMessageView(message);
        this.chatMessageViews.Add(messageView);
        messageView.Show(false);
        this.repositionController.Reposition();
        this.chatMessagesLayout.Reposition();
        this.scrollView.ResetPosition();
    }

    private DetailedChatMessageView GetChatMessageView(ChatMessage data)
    {
        var chatView = this.chatMessageViewsPool.GetObject(this.chatMessagesLayout.transform);
        chatView.Setup(data, this.messagesArea.width);
        chatView.transform.localScale = Vector3.one;
        chatView.transform.localPosition = Vector3.zero;
        chatView.name = data.Time.Ticks.ToString("D20");
        return chatView;
    }

    private ChatChannelView GetChannelView(Dranera.Troopers.Common.ChatChannelType channelType)
    {
        var channelView = this.chatChannelViewsPool.GetObject(this.chatChannelsLayout.transform);
        channelView.Setup(channelType);
        channelView.Selected += this.ChatChannelView_Selected;
        channelView.transform.localScale = Vector3.one;
        channelView.transform.localPosition = Vector3.zero;
        channelView.name = channelType.ToString();
        return channelView;
    }

    private void UpdateChannelViewsStates()
    {
        foreach (var channelView in this.chatChannelViews)
        {
            channelView.SetState(channelView.ChannelType == this.CurrentChannelType);
        }
    }

    // Calculate height of virtual keyboard
    private float GetKeyboardHeight()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        if(TouchScreenKeyboard.isSupported && keyboard != null)
        {
            if(Application.platform == RuntimePlatform.Android)
            {
                using(AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    AndroidJavaObject unityPlayerObject = activity.Get<AndroidJavaObject>("mUnityPlayer");
                    AndroidJavaObject unityPlayerView = unityPlayerObject.Call<AndroidJavaObject>("getView");
                    using(AndroidJavaObject rectangle = new AndroidJavaObject("android.graphics.Rect"))
                    {
                        // see http://developer.android.com/reference/android/view/View.html#getWindowVisibleDisplayFrame(android.graphics.Rect)
                        unityPlayerView.Call("getWindowVisibleDisplayFrame", rectangle);
                        return Screen.height - rectangle.Call<int>("height");
                    }
                }
            }
            else
            {
                return TouchScreenKeyboard.area.height;
            }
        }
#endif
        return 0f;
    }

    private void CheckAndClampKeyboardText()
    {
        string text = keyboard.text;
        if (text.Length > MAX_MESSAGE_SYMBOLS_COUNT) keyboard.text = text.Remove(MAX_MESSAGE_SYMBOLS_COUNT);
    }

    private void ResetKeyboard()
    {
        if (waitKeyboarCoroutine != null) StopCoroutine(waitKeyboarCoroutine);
        if (keyboard != null)
        {
            keyboard.active = false;
            keyboard = null;
        }

        chatMessagesLayout.transform.localPosition = Vector3.zero;
    }

    private IEnumerator UpdateMessageTimeStamps()
    {
        while (true)
        {
            yield return new WaitForSeconds(UPDATE_MESSAGE_TIMESTAMP_SECONDS);

            foreach (var message in this.chatMessageViews)
            {
                message.UpdateTimeLabel();
            }
        }
    }

    private IEnumerator WaitKeyboardActive()
    {
        while (!keyboard.active || (int)this.GetKeyboardHeight() == 0)
        {
            yield return null; // Wait until we get the height and the keyboard appeared on the screen.
        }

        yield return new WaitForSeconds(0.5f);
        float offset = (this.GetKeyboardHeight() / Screen.height) * UI_ROOT_HEIGHT;
        Vector3 finalPos = chatMessagesLayout.transform.localPosition.AddY(offset);
        float i = 0.0f;
        float duration = 1.5f;
        float rate = 1.0f / duration;

        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;

            chatMessagesLayout.transform.localPosition = Vector3.MoveTowards(chatMessagesLayout.transform.localPosition, finalPos, i);
            chatMessagesLayout.transform.localPosition = Vector3.Lerp(chatMessagesLayout.transform.localPosition, finalPos, i);

            yield return null;
        }

        chatMessagesLayout.transform.localPosition = finalPos;
    }

    private void MessageButton_Click()
    {
        if (TouchScreenKeyboard.isSupported)
        {
            keyboard = TouchScreenKeyboard.Open(string.Empty);
            waitKeyboarCoroutine = StartCoroutine(WaitKeyboardActive());
        }
        else if (!string.IsNullOrEmpty(debugInput))
        {
            string replacedEmptyString = Regex.Replace(debugInput, @"^\s*$[\r\n]*", string.Empty, RegexOptions.Multiline);
            string trimMessage = replacedEmptyString.Trim();
            Chat.Instance.PublishMessage(trimMessage);
            debugInput = string.Empty;
        }
    }

    private void ChatChannelView_Selected(Dranera.Troopers.Common.ChatChannelType channelType)
    {
        if (channelType != this.CurrentChannelType)
        {
            Chat.Instance.SelectCurrentChannel(channelType);
            this.UpdateChannelViewsStates();
            this.UpdateCurrentChannel();
        }
    }

    private void CloseButton_Click()
    {
        this.ResetKeyboard();
        this.OnCloseButtonClick();
    }

    private void Chat_ChannelUpdated(ChatChannelEventArgs chatChannelEventArgs)
    {
        if (chatChannelEventArgs.ChannelType == this.CurrentChannelType)
        {
            foreach (var message in chatChannelEventArgs.Messages)
            {
                this.AddMessage(message);
            }
        }
    }

    private void Chat_ChannelConnected(Dranera.Troopers.Common.ChatChannelType channelType)
    {
        // Set channels state on every connect to the channel 
        this.SetupChannels();
        if (channelType == this.CurrentChannelType)
        {
            this.UpdateCurrentChannel();
        }
    }

    private void OnCloseButtonClick()
    {
        var closeButtonClick = this.CloseButtonClick;
        if (closeButtonClick != null)
        {
            closeButtonClick();
        }
    }
}
