/*
 * Wraps the PlayerReward from opening a chest; the constructor sets it once, and outside code can
 * only read it afterwards.
 */
using System;
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using UnityEngine;

public sealed class OpenChestOperationEventArgs : System.EventArgs
{
    public OpenChestOperationEventArgs(PlayerReward reward)
    {
        Reward = reward;
    }

    public PlayerReward Reward { get; private set; }
}
