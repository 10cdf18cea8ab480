/*
 * Keeps the client presentation configuration, stored under "PresentationConfiguration" with a
 * TroopersSerializer and given "INVALID" as its starting version.
 */
using Dranera.Troopers.Common.Configuration.Data;


public sealed class PresentationConfigurationStorage : ConfigurationStorage<ClientPresentationConfig, ClientPresentationConfig, string>
{
    private const string INVALID_CONFIG_VERSION = "INVALID";

    public PresentationConfigurationStorage()
        : base(INVALID_CONFIG_VERSION, "PresentationConfiguration", new TroopersSerializer())
    {
    }

    /// <summary>
    /// The loaded configuration is used as the stored entity without conversion.
    /// </summary>
    protected override ClientPresentationConfig InitializeEntity(ClientPresentationConfig source)
    {
        return source;
    }

    protected override string GetSourceVersion(ClientPresentationConfig source)
    {
        return source.Version;
    }
}
