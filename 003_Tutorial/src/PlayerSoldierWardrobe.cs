/// <summary>
/// The player's soldier's equipped items: their fitting rooms let the player remove, upgrade and
/// look at the items through the workshop.
/// </summary>
public sealed class PlayerSoldierWardrobe : SoldierWardrobe
{
    private readonly PlayerSoldierEquipment soldierEquipment;
    private readonly EquipmentWorkshop workshop;

    public PlayerSoldierWardrobe(PlayerSoldierEquipment soldierEquipment, EquipmentWorkshop workshop)
        : base(soldierEquipment)
    {
        AssertUtils.NotNull(workshop, "workshop");

        this.soldierEquipment = soldierEquipment;
        this.workshop = workshop;
    }

    protected override EquipmentItemFittingRoom CreateItemFittingRoom(EquipmentItem equippedItem)
    {
        return new PlayerEquipmentItemFittingRoom(equippedItem, soldierEquipment, workshop, true);
    }
}
