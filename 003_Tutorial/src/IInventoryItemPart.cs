/// <summary>
/// A part that assembles into an item, exposing AssembleItemsCount alongside Assemble.
/// </summary>
public interface IInventoryItemPart
{
    int AssembleItemsCount { get; }

    IInventoryItem Assemble();
}
