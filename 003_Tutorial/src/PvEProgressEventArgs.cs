/*
 * Wraps a PvEProgressData snapshot of campaigns, missions and squad setup as EventArgs; the
 * constructor sets it once.
 */
using System;
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using UnityEngine;

public class PvEProgressEventArgs : EventArgs
{
    public PvEProgressEventArgs(PvEProgressData pvEProgressData)
    {
        PvEProgressData = pvEProgressData;
    }

    public PvEProgressData PvEProgressData { get; private set; }
}
