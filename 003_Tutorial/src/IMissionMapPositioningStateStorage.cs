/// <summary>
/// Declares one operation for saving the mission map's positioning state.
/// </summary>
public interface IMissionMapPositioningStateStorage
{
    void SaveState();
}
