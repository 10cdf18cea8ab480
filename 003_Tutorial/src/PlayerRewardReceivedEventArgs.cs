/*
 * Carries one PlayerReward as event data, stored by reference and exposed through a privately set
 * property.
 */
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using System;
using Dranera.Troopers.Common;

public class PlayerRewardReceivedEventArgs : EventArgs
{
    public PlayerRewardReceivedEventArgs(PlayerReward playerReward)
    {
        PlayerReward = playerReward;
    }

    public PlayerReward PlayerReward { get; private set; }
}
