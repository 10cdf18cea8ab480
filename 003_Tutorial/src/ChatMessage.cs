/*
 * Serializable records for one chat line: sender, alliance, avatar name and rarity, message text
 * and time.
 */
using System;
using Dranera.Troopers.Common;

[Serializable]
public class ChatMessage
{
  public string UserName { get; set; }

  public string AllianceName { get; set; }

  public ChatMessageAvatarData Avatar { get; set; }

  public string Message { get; set; }

  public DateTime Time { get; set; }
}

[Serializable]
public class ChatMessageAvatarData
{
  public string AvatarName { get; set; }

  public Rarity Rarity { get; set; }
}
