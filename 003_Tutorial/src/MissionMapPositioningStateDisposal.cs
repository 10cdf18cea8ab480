/// <summary>
/// Deletes the mission map's saved positioning (zoom and position) of the signed-in player, so
/// that the next mission map opens at its default positioning. The positioning storage keeps the
/// state in the player's preferences under StateKey.
/// </summary>
public sealed class MissionMapPositioningStateDisposal : IMissionMapPositioningStateDisposal
{
    public const string StateKey = "MissionMapPositioningState";

    public void DeleteState()
    {
        AuthorizedPlayerPrefs.DeleteKey(StateKey);
    }
}
