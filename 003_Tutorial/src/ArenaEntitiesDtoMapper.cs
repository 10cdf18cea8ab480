using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication.DataTransferObjects;

/// <summary>
/// Represents a mapper for arena entities.
/// </summary>
public static class ArenaEntitiesDtoMapper
{
    /// <summary>
    /// Maps <see cref="ArenaOpponentDTO"/> to <see cref="ArenaOpponentData"/>.
    /// </summary>
    /// <param name="dto"><see cref="ArenaOpponentDTO"/> to be mapped.</param>
    /// <returns><see cref="ArenaOpponentData"/> entitiy.</returns>
    public static ArenaOpponentData ToEntity(this ArenaOpponentDTO dto)
    {
        // A missing opponent maps to null instead of throwing; callers must handle null.
        if(dto == null)
        {
            return null;
        }

        return new ArenaOpponentData
        {
            Experience = dto.Experience,
            Id = dto.Id,
            Name = dto.Name,
            Rank = dto.CurrentRank,
            AvatarSoldierSignature = dto.AvatarSoldierSignature,
            Soldiers = dto.Soldiers.Select(soldierDto => soldierDto.ToEntity()),
            TotalRanksCount = dto.TotalRanksCount
        };
    }

    /// <summary>
    /// Maps <see cref="ArenaBattleResultDTO"/> to <see cref="ArenaBattleResultData"/>.
    /// </summary>
    /// <param name="dto"><see cref="ArenaBattleResultDTO"/> to be mapped.</param>
    /// <returns><see cref="ArenaBattleResultData"/> entitiy.</returns>
    public static ArenaBattleResultData ToEntity(this ArenaBattleResultDTO dto)
    {
        // Null in gives null out, like the other arena mappers.
        if(dto == null)
        {
            return null;
        }

        return new ArenaBattleResultData
        {
            CurrentRank = dto.CurrentRank,
            SimulationInfo = dto.SimulationInfo,
            TotalRankCount = dto.TotalRanksCount
        };
    }

    /// <summary>
    /// Maps <see cref="ArenaRanksHistoryDTO"/> to <see cref="ArenaBestRankData"/>.
    /// </summary>
    /// <param name="dto"><see cref="ArenaRanksHistoryDTO"/> to be mapped.</param>
    /// <returns><see cref="ArenaBestRankData"/> entitiy.</returns>
    public static ArenaBestRankData ToEntity(this ArenaRanksHistoryDTO dto)
    {
        if(dto == null)
        {
            return null;
        }

        // The best ranks from the history fill the rank fields; the names differ between DTO and
        // entity.
        return new ArenaBestRankData
        {
            ArenaConfigurationId = dto.ArenaConfigurationId,
            ArenaRank = dto.BestRank,
            ArenaRelativeRank = dto.BestRelativeRank
        };
    }
}
