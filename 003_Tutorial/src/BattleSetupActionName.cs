/// <summary>
/// A battle setup action, either None (0) or Replace (1).
/// </summary>
public enum BattleSetupActionName
{
    None,
    Replace
}
