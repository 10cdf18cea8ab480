/*
 * Shows one chat channel tab. Setup stores the channel type, and a click on the tab button is
 * re-raised as Selected carrying that type. The click handler is attached only while the component
 * is enabled.
 */
using System;
using Dranera.Troopers.Common;
using UnityEngine;

public class ChatChannelView : MonoBehaviour
{
    [SerializeField]
    private UITabButton channelButton;
    [SerializeField]
    private UILabel channelNameLabel;

    private ChatChannelType chatChannelType;

    public event Action<ChatChannelType> Selected;

    public ChatChannelType ChannelType
    {
        get { return chatChannelType; }
    }

    void OnEnable()
    {
        channelButton.Clicked += ChannelButton_Clicked;
    }

    void OnDisable()
    {
        channelButton.Clicked -= ChannelButton_Clicked;
    }

    public void Setup(ChatChannelType chatChannelType)
    {
        this.chatChannelType = chatChannelType;   
    }

    public void SetState(bool isSelected)
    {
        channelButton.SetActive(isSelected);
    }

    /// <summary>
    /// The button's index is ignored; the stored channel type identifies the tab.
    /// </summary>
    void ChannelButton_Clicked(int index)
    {
        OnSelected();
    }

    void OnSelected()
    {
        var handler = Selected;
        if (handler != null)
            handler(chatChannelType);
    }
}
