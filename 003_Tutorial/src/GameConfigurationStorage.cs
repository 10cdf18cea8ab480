/*
 * Persists the client game config through a TroopersSerializer, using the loaded config itself as
 * the entity and its Version as the version, with "INVALID" passed as the base's version value.
 */
using Dranera.Troopers.Common.Configuration.Data;

public class GameConfigurationStorage : ConfigurationStorage<ClientGameConfig, ClientGameConfig, string>
{
    private const string INVALID_CONFIG_VERSION = "INVALID";

    public GameConfigurationStorage()
        : base(INVALID_CONFIG_VERSION, "GameConfiguration", CreateSerialzier())
    {
    }

    protected override ClientGameConfig InitializeEntity(ClientGameConfig source)
    {
        return source;
    }

    protected override string GetSourceVersion(ClientGameConfig source)
    {
        return source.Version;
    }

    private static IDataSerializer CreateSerialzier()
    {
        return new TroopersSerializer();
    }
}
