/*
 * Carries the ExplorationOutcomeData for the current mission point; the value may be the
 * BattleExplorationOutcomeData subclass, so consumers can test its runtime type to get battle
 * details.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using UnityEngine;

public sealed class ExploreCurrentMissionPointEventArgs
{
    public ExploreCurrentMissionPointEventArgs(ExplorationOutcomeData explorationOutcomeData)
    {
        ExplorationOutcomeData = explorationOutcomeData;
    }

    public ExplorationOutcomeData ExplorationOutcomeData { get; private set; }
}
