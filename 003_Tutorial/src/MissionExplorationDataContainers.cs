/*
 * Models mission exploration. ExplorationOutcomeData records whether a step succeeded, and
 * BattleExplorationOutcomeData adds the wave preparing state, the simulation record and the
 * reward. MissionData pairs the mutable MissionStateData with the mission map. MissionStateData
 * tracks the current and previous points, discovered and explored point ids, the stash and each
 * soldier's health and fighter index.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.MissionMap;
using Dranera.Troopers.Common.Simulation;

public sealed class BattleExplorationOutcomeData : ExplorationOutcomeData
{
    public BattleExplorationOutcomeData(
        bool isSuccess,
        BattleWavePreparingStateData battleWavePreparingState,
        SimulationInfo simulationInfo,
        PlayerReward reward)
        : base(isSuccess)
    {
        BattleWavePreparingState = battleWavePreparingState;
        SimulationInfo = simulationInfo;
        CurrentReward = reward;
    }

    public BattleWavePreparingStateData BattleWavePreparingState { get; private set; }
    public SimulationInfo SimulationInfo { get; private set; }
    public PlayerReward CurrentReward { get; private set; }
}

/// <summary>
/// Not sealed and publicly constructible, so a plain instance carries only IsSuccess; callers test
/// for BattleExplorationOutcomeData to reach battle details.
/// </summary>
public class ExplorationOutcomeData
{
    public ExplorationOutcomeData(bool isSuccess)
    {
        IsSuccess = isSuccess;
    }

    public bool IsSuccess { get; private set; }
}

public class MissionData
{
    public MissionData(MissionStateData missionStateData, MapData missionMap)
    {
        MissionStateData = missionStateData;
        MissionMap = missionMap;
    }

    public MissionStateData MissionStateData { get; private set; }
    public MapData MissionMap { get; private set; }
}

public sealed class MissionStateData
{
    public BattleWavePreparingStateData CurrentBattle { get; set; }
    public Difficulty CampaignDifficulty { get; set; }

    public string CampaignId { get; set; }

    public int CurrentPointId { get; set; }

    /// <summary>
    /// Nullable, unlike CurrentPointId, so null is how the state shows that no previous point is
    /// set.
    /// </summary>
    public int? PreviousPointId { get; set; }
    public Stash Stash { get; set; }
    public IEnumerable<int> DiscoveredPoints { get; set; }
    public IEnumerable<int> ExploredPoints { get; set; }
    public IEnumerable<SoldierInMissionData> AllSoldiers { get; set; }
    public string MissionId { get; set; }
}

public sealed class SoldierInMissionData
{
    public int Health { get; set; }

    public int Id { get; set; }
    public int FighterIndex { get; set; }
}
