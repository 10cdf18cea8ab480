/*
 * Event data that carries either a player's data or a received player profile to handlers; each
 * class keeps the value passed to its constructor and exposes it read-only.
 */
using System;
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using UnityEngine;

public class PlayerEventArgs : EventArgs
{
    public PlayerEventArgs(PlayerData player)
    {
        PlayerData = player;
    }

    public PlayerData PlayerData { get; private set; }
}

public sealed class PlayerProfileReceivedEventArgs : EventArgs
{
    public PlayerProfileReceivedEventArgs(Dranera.Troopers.Common.PlayerProfileData playerProfileData)
    {
        PlayerProfileData = playerProfileData;
    }

    public Dranera.Troopers.Common.PlayerProfileData PlayerProfileData { get; private set; }
}
