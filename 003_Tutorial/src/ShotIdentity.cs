/// <summary>
/// Which shot of an attack this is (its place in the firing order) and the soldier it is aimed at.
/// </summary>
public sealed class ShotIdentity
{
    public ShotIdentity(int index, BattleSoldierView initialTarget)
    {
        AssertUtils.NotNull(initialTarget, "initialTarget");

        Index = index;
        InitialTarget = initialTarget;
    }

    public int Index { get; private set; }

    public BattleSoldierView InitialTarget { get; private set; }
}
