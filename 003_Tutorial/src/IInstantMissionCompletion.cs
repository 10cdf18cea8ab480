/*
 * Completes the current mission instantly at an energy cost; on success a MissionRewardsContainer
 * arrives through an event.
 */
using System;

public interface IInstantMissionCompletion
{
    bool IsInstantCompleteAvailable { get; }

    event Action<MissionRewardsContainer> InstantCompleteSucceeded;

    void CompleteMissionInstantly();

    int GetEnergyRequiredCurrentMissionCompletion();
}
