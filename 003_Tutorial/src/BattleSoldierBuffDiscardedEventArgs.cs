/// <summary>
/// The buff taken off a battle soldier.
/// </summary>
public sealed class BattleSoldierBuffDiscardedEventArgs
{
    public BattleSoldierBuffDiscardedEventArgs(BattleSoldierBuff buff)
    {
        AssertUtils.NotNull(buff, "buff");

        Buff = buff;
    }

    public BattleSoldierBuff Buff { get; private set; }
}
