using Dranera.Troopers.Common.Configuration;
using Dranera.Troopers.Common.Configuration.Data;

/// <summary>
/// The client's view of the shared consumable rules; GameConfigProvider keeps one per game config
/// version.
/// </summary>
public sealed class ConsumableConfiguration : ConsumableConfigurationBase
{
    public ConsumableConfiguration(ClientGameConfig clientGameConfig)
        : base(clientGameConfig)
    {
    }
}
