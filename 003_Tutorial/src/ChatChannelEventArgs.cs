/*
 * Event data naming a chat channel and the messages that belong to it; both values are fixed at
 * construction.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;

public class ChatChannelEventArgs : EventArgs
{
  public ChatChannelEventArgs(ChatChannelType channelType, IEnumerable<ChatMessage> messages)
  {
    ChannelType = channelType;
    Messages = messages;
  }

  public ChatChannelType ChannelType { get; private set; }

  public IEnumerable<ChatMessage> Messages { get; private set; }
}
