/// <summary>
/// A game initialization step that exposes whether it has already run.
/// </summary>
public interface IGameInitComponent
{
    bool IsInitialized { get; }

    void Initialize();
}
