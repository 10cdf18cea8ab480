using Dranera.Troopers.Common.Configuration.Data;

/// <summary>
/// The client's view of the chest rules of a game config; GameConfigProvider keeps one per game
/// config version. The client reads no chest rule through it yet.
/// </summary>
public sealed class ChestConfiguration
{
    public ChestConfiguration(ClientGameConfig clientGameConfig)
    {
        AssertUtils.NotNull(clientGameConfig, "clientGameConfig");
    }
}
