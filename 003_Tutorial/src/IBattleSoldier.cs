/// <summary>
/// A battle soldier seen only through its buff events.
/// </summary>
public interface IBattleSoldier
{
    IBattleSoldierBuffs Buffs { get; }
}
