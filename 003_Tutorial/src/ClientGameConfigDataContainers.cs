/*
 * Data containers for client start-up. LoginData gathers the device, store and config or client
 * version identifiers, and RegistrationData adds a name and country to it. ServerUrlData describes
 * the server address, a production flag, a compression threshold and nested logging settings.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

public class LoginData
{
    public string DeviceId { get; set; }
    public string PushWooshHardwareId { get; set; }
    public string BundleId { get; set; }
    public string GameConfigVersion { get; set; }
    public string PvEConfigVersion { get; set; }
    public string PresentationConfigVersion { get; set; }
    public string ClientVersion { get; set; }
    public ApplicationStoreName StoreIdentity { get; set; }
}

public class RegistrationData : LoginData
{
    public string Name { get; set; }

    public string Country { get; set; }
}

public class ServerUrlData
{
    public string Uri { get; set; }

    public bool IsProduction { get; set; }

    public long CompressRequestContentSizeThreshold { get; set; }

    public ClientLoggingData LoggingData { get; set; }

    public sealed class ClientLoggingData
    {
        public LoggerData LocalLoggerData { get; set; }
        public RemoteLoggerData RemoteLoggerData { get; set; }
        public bool CanSendLogReports { get; set; }
        public IEnumerable<string> LogGroups { get; set; }
    }

    /// <summary>
    /// Base of RemoteLoggerData, so local and remote logger settings share LevelMin, which is kept
    /// as a string rather than a parsed level.
    /// </summary>
    public class LoggerData
    {
        public string LevelMin { get; set; }
    }

    /// <summary>
    /// Adds two string lists, SupportedClientVersions and MessagesToFilter, to the inherited
    /// LevelMin.
    /// </summary>
    public sealed class RemoteLoggerData : LoggerData
    {
        public IList<string> SupportedClientVersions { get; set; }
        public IList<string> MessagesToFilter { get; set; }
    }
}
