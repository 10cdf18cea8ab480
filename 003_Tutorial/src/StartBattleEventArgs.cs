/*
 * Carries the ArenaBattleResultData of a started arena battle, from which consumers read the win
 * flag and the ids of surviving attacker soldiers.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using System;
using UnityEngine;
using Dranera.Unity.Common.Networking.Rest;

public sealed class StartBattleEventArgs : EventArgs
{
    public StartBattleEventArgs(ArenaBattleResultData arenaBattleResultData)
    {
        ArenaBattleResultData = arenaBattleResultData;
    }

    public ArenaBattleResultData ArenaBattleResultData { get; private set; }
}
