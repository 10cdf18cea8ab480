/*
 * Carries the MissionData for a started mission, which pairs the mission state with its map.
 */
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using System;
using UnityEngine;
using Dranera.Troopers.Common;

public class StartMissionEventArgs : EventArgs
{
    public StartMissionEventArgs(MissionData missionData)
    {
        MissionData = missionData;
    }

    public MissionData MissionData { get; private set; }
}
