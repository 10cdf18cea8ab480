/*
 * Keeps the PvE config in the shared configuration storage: the loaded config is itself the stored
 * entity, and its Version field supplies the version the base compares against the initial
 * placeholder.
 */
using Dranera.Troopers.Common.Configuration;
using Dranera.Troopers.Common.Configuration.Data;

public sealed class PvEConfigurationStorage : ConfigurationStorage<ClientPvEConfig, ClientPvEConfig, string> 
{
    private const string INVALID_CONFIG_VERSION = "INVALID";

    public PvEConfigurationStorage() : base(INVALID_CONFIG_VERSION, "PvEConfiguration", new TroopersSerializer())
    {
        
    }

    protected override string GetSourceVersion(ClientPvEConfig source)
    {
        return source.Version;
    }

    protected override ClientPvEConfig InitializeEntity(ClientPvEConfig source)
    {
        return source;
    }
}
