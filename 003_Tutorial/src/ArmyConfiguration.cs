using Dranera.Troopers.Common.Configuration;
using Dranera.Troopers.Common.Configuration.Data;

/// <summary>
/// The client's view of the shared army rules; GameConfigProvider keeps one per game config
/// version.
/// </summary>
public sealed class ArmyConfiguration : ArmyConfigurationBase
{
    public ArmyConfiguration(ClientGameConfig clientGameConfig)
        : base(clientGameConfig)
    {
    }
}
