/*
 * Wraps a PlayerEnergyData snapshot, holding the energy amount and its increase timer, which the
 * constructor sets once.
 */
using System;
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using UnityEngine;

public sealed class PlayerEnergySynchronizedEventArgs : System.EventArgs
{
    public PlayerEnergySynchronizedEventArgs(PlayerEnergyData energyData)
    {
        EnergyData = energyData;
    }

    public PlayerEnergyData EnergyData { get; private set; }
}
