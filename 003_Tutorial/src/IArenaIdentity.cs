/// <summary>
/// Pairs an arena's configuration id with its own arena id.
/// </summary>
public interface IArenaIdentity
{
    string ArenaConfigurationId { get; }

    string ArenaId { get; }
}
