/// <summary>
/// Adds no behaviour of its own; everything it does comes from Popup.
/// </summary>
public sealed class PopupRankInfo : Popup
{
}
