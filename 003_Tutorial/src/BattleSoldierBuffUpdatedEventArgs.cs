/// <summary>
/// The buff stacked anew or taken partly off a battle soldier.
/// </summary>
public sealed class BattleSoldierBuffUpdatedEventArgs
{
    public BattleSoldierBuffUpdatedEventArgs(BattleSoldierBuff buff)
    {
        AssertUtils.NotNull(buff, "buff");

        Buff = buff;
    }

    public BattleSoldierBuff Buff { get; private set; }
}
