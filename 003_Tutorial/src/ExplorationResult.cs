/// <summary>
/// Outcome of an exploration step, either plain Success (0) or a Battle (1).
/// </summary>
public enum ExplorationResult
{
    Success,
    Battle
}
