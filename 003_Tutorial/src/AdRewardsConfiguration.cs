using Dranera.Troopers.Common.Configuration;
using Dranera.Troopers.Common.Configuration.Data;

/// <summary>
/// The client's view of the shared ad reward rules (frequency, daily limit, the chest given);
/// GameConfigProvider keeps one per game config version.
/// </summary>
public sealed class AdRewardsConfiguration : AdConfigurationBase
{
    public AdRewardsConfiguration(ClientGameConfig clientGameConfig)
        : base(clientGameConfig)
    {
    }
}
