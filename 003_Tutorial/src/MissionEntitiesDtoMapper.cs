using System.Linq;
using Dranera.Troopers.Communication.DataTransferObjects;

/// <summary>
/// Represents a mapper for mission entities.
/// </summary>
public static class MissionEntitiesDtoMapper
{
    /// <summary>
    /// Maps <see cref="ExplorationOutcomeDTO"/> to <see cref="ExplorationOutcomeData"/>.
    /// </summary>
    /// <param name="dto"><see cref="ExplorationOutcomeDTO"/> to be mapped.</param>
    /// <returns><see cref="ExplorationOutcomeData"/> entitiy.</returns>
    public static ExplorationOutcomeData ToEntity(this ExplorationOutcomeDTO dto)
    {
        // The battle subtype is checked first; any other outcome, including a subtype not listed,
        // keeps only IsSuccess.
        if(dto is BattlePointExplorationOutcomeDTO)
        {
            return CreateBattlePointExplorationOutcomeData((BattlePointExplorationOutcomeDTO)dto);
        }

        return CreateExplorationOutcomeData(dto);
    }

    /// <summary>
    /// Maps <see cref="StartedMissionDTO"/> to <see cref="MissionData"/> entity.
    /// </summary>
    /// <param name="dto">Dto object.</param>
    /// <returns>Entity object.</returns>
    public static MissionData ToEntity(this StartedMissionDTO dto)
    {
        var stateData = new MissionStateData
        {
            CurrentBattle = dto.CurrentBattle != null ? dto.CurrentBattle.ToEntity() : null,
            CampaignDifficulty = dto.CampaignDifficulty,
            CampaignId = dto.CampaignId,
            CurrentPointId = dto.CurrentPointId,
            PreviousPointId = dto.PreviousPointId,
            Stash = dto.Stash,
            DiscoveredPoints = dto.DiscoveredPoints,
            ExploredPoints = dto.ExploredPoints,
            AllSoldiers = dto.AllSoldiers.Select(ToEntity),
            MissionId = dto.Id
        };

        return new MissionData(stateData, dto.Map);
    }

    /// <summary>
    /// Maps <see cref="SoldierInMissionDTO"/> to <see cref="SoldierInMissionData"/>.
    /// </summary>
    /// <param name="dto">Dto object.</param>
    /// <returns>Entity object.</returns>
    public static SoldierInMissionData ToEntity(this SoldierInMissionDTO dto)
    {
        return new SoldierInMissionData
        {
            Health = dto.Health,
            Id = dto.Id,
            FighterIndex = dto.FighterIndex
        };
    }

    /// <summary>
    /// Creates battle point exploration's outcome data based on specified exploration data.
    /// </summary>
    /// <param name="dto">Dto which will be used as a source to form entity's data.</param>
    /// <returns>Exploration outcome data.</returns>
    private static ExplorationOutcomeData CreateBattlePointExplorationOutcomeData(BattlePointExplorationOutcomeDTO dto)
    {
        return new BattleExplorationOutcomeData(dto.IsSuccess, dto.BattleWavePreparingState.ToEntity(), dto.SimulationInfo, dto.CurrentBattleReward);
    }

    /// <summary>
    /// Creates exploration outcome data based on specified exploration data.
    /// </summary>
    /// <param name="dto">Dto which will be used as a source to form entity's data.</param>
    /// <returns>Exploration outcome data.</returns>
    private static ExplorationOutcomeData CreateExplorationOutcomeData(ExplorationOutcomeDTO dto)
    {
        return new ExplorationOutcomeData(dto.IsSuccess);
    }
}
