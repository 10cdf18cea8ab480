/// <summary>
/// Pairs one medal stack with the matching medal part stack.
/// </summary>
public class InventoryMedalRepresentationData
{
    #region Public properties

    public InventoryItemStack<Medal> MedalStack { get; set; }

    public InventoryItemStack<MedalPart> MedalPartStack { get; set; }

    #endregion
}
