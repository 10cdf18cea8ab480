/*
 * Maps a Photon chat server region to its lowercase cloud region code; any region other than Asia,
 * Eu or Us throws InvalidOperationException.
 */
using System;
using Dranera.Troopers.Common;

public static class ChatChannelInfoExtension
{
  public static string GetChatRegion(this PhotonChatServerRegion serverRegion)
  {
    switch (serverRegion)
    {
    case PhotonChatServerRegion.Asia:
      return "asia";
    case PhotonChatServerRegion.Eu:
      return "eu";
    case PhotonChatServerRegion.Us:
      return "us";
    default:
      throw new InvalidOperationException(string.Format("Can't map {0} chat server region to Photon Cloud Region.", serverRegion));
    }
  }
}
