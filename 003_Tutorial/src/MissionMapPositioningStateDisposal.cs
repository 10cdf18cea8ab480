/// <summary>
/// Deletes the mission map's saved positioning (zoom and position) of the signed-in player, so
/// that the next mission map opens at its default positioning. The positioning storage keeps the
/// state in the player's preferences under STATE_KEY.
/// </summary>
public sealed class MissionMapPositioningStateDisposal : IMissionMapPositioningStateDisposal
{
    public const string STATE_KEY = "MissionMapPositioningState";

    public void DeleteState()
    {
        AuthorizedPlayerPrefs.DeleteKey(STATE_KEY);
    }
}
