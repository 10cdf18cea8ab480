/// <summary>
/// A map object with four states, each set by its own method.
/// </summary>
public interface IMapExplorableObject
{
    void SetDiscovered();

    void Explore();

    void SetExplored();

    void SetUnknown();
}
