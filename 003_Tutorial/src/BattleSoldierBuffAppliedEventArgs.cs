/// <summary>
/// The buff put on a battle soldier.
/// </summary>
public sealed class BattleSoldierBuffAppliedEventArgs
{
    public BattleSoldierBuffAppliedEventArgs(BattleSoldierBuff buff)
    {
        AssertUtils.NotNull(buff, "buff");

        Buff = buff;
    }

    public BattleSoldierBuff Buff { get; private set; }
}
