using System.Linq;
using Facebook.Unity;
using Dranera.Troopers.Communication.DataTransferObjects;

/// <summary>
/// Represents a mapper for battle entities.
/// </summary>
public static class BattleEntitiesDtoMapper
{
    /// <summary>
    /// Maps <see cref="BattleWavePreparingStateDTO"/> to <see cref="BattleWavePreparingStateData"/> entity.
    /// </summary>
    /// <param name="dto">Dto object.</param>
    /// <returns>Entity object.</returns>
    public static BattleWavePreparingStateData ToEntity(this BattleWavePreparingStateDTO dto)
    {
        if(dto == null)
        {
            return null;
        }

        return new BattleWavePreparingStateData
        {
            Enemies = dto.Enemies.Select(ToEntity),
            WaveIndex = dto.WaveIndex,
            WavesCount = dto.WavesCount
        };
    }

    /// <summary>
    /// Maps <see cref="EnemyInBattleWaveDTO"/> to <see cref="EnemyInBattleWaveData"/> instance.
    /// </summary>
    /// <param name="dto">Dto object.</param>
    /// <returns>Entity object.</returns>
    public static EnemyInBattleWaveData ToEntity(this EnemyInBattleWaveDTO dto)
    {
        // Unlike the wave mapper, there is no null check; a null dto throws.
        return new EnemyInBattleWaveData
        {
            Enemy = dto.Enemy,
            Health = dto.Health,
            FighterIndex = dto.FighterIndex
        };
    }

    /// <summary>
    /// Maps <see cref="SetupBattleWaveData"/> entity to <see cref="SetupBattleWaveRequestDTO"/> instance.
    /// </summary>
    /// <param name="data">Entity object.</param>
    /// <returns>Dto object.</returns>
    public static SetupBattleWaveRequestDTO ToDto(this SetupBattleWaveData data)
    {
        var setupBattleWaveRequestDTO = new SetupBattleWaveRequestDTO();
        setupBattleWaveRequestDTO.AirstrikeTargetId = data.AirstrikeTargetId;
        // Entries are added to the DTO's existing collections, not put in place of them.
        setupBattleWaveRequestDTO.DefaultTargets.AddAllKVPFrom(data.DefaultTargets);
        setupBattleWaveRequestDTO.AttackerArrangement.AddAllKVPFrom(data.AttackerArrangement);
        return setupBattleWaveRequestDTO;
    }
}
