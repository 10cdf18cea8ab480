/// <summary>
/// Event data carrying the soldier slot that was selected, set once at construction and read-only
/// afterwards.
/// </summary>
public class SoldierSlotSelectedEventArgs
{

    public SoldierSlotSelectedEventArgs(SoldierSlot slot)
    {
        Slot = slot;
    }

    public SoldierSlot Slot { get; private set; }
}
