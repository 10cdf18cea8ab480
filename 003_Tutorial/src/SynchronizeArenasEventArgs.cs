/*
 * Carries the PvPProgressData from an arena sync, with every arena progress record and the
 * best-rank data.
 */
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using System;
using Dranera.Troopers.Common;

public sealed class SynchronizeArenasEventArgs : EventArgs
{
    public SynchronizeArenasEventArgs(PvPProgressData progressData)
    {
        PvPProgressData = progressData;
    }

    public PvPProgressData PvPProgressData { get; private set; }
}
