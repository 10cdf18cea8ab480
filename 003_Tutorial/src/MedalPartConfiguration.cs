/*
 * Exposes the shared medal part rules to the client, adding nothing beyond the base class.
 */
using Dranera.Troopers.Common.Configuration;
using Dranera.Troopers.Common.Configuration.Data;

public class MedalPartConfiguration : MedalPartConfigurationBase
{
    public MedalPartConfiguration(ClientGameConfig clientGameConfig)
        : base(clientGameConfig)
    {
    }
}
