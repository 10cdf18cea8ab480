using Dranera.Troopers.Common.Configuration;
using Dranera.Troopers.Common.Configuration.Data;

/// <summary>
/// The client's view of the shared training rules; GameConfigProvider keeps one per game config
/// version.
/// </summary>
public sealed class TrainingConfiguration : TrainingConfigurationBase
{
    public TrainingConfiguration(ClientGameConfig clientGameConfig)
        : base(clientGameConfig)
    {
    }
}
