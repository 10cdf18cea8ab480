using Dranera.Troopers.Communication.DataTransferObjects;

/// <summary>
/// Represents a mapper for inventory entities.
/// </summary>
public static class InventoryEntitiesDtoMapper
{
    /// <summary>
    /// Maps <see cref="InventoryDTO"/> to <see cref="InventoryData"/>.
    /// </summary>
    /// <param name="dto">Dto object.</param>
    /// <returns>Entity object.</returns>
    public static InventoryData ToEntity(this InventoryDTO dto)
    {
        // Unlike the arena mappers, a null inventory throws instead of mapping to null.
        AssertUtils.NotNull(dto, "dto");

        return new InventoryData
        {
            SlotItems = dto.SlotItems
        };
    }
}
