/*
 * Carries a sequence of exploration outcomes for a mission move. Items may be plain
 * ExplorationOutcomeData or the battle subclass, and the sequence is stored as given rather than
 * copied into a list.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.MissionMap;
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class MoveInMissionEventArgs : EventArgs
{
    public MoveInMissionEventArgs(IEnumerable<ExplorationOutcomeData> explorationOutcomes)
    {
        ExplorationOutcomes = explorationOutcomes;
    }

    public IEnumerable<ExplorationOutcomeData> ExplorationOutcomes { get; private set; }
}
