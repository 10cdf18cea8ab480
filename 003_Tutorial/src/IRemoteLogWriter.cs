/*
 * A log writer that is configured with a minimum level, supported client versions and message
 * filters.
 */
using System.Collections.Generic;

public interface IRemoteLogWriter : ILogWriter {
	void SetConfiguration(LogLevel minLogLevel, IList<string> supportedClientVersions, IList<string> messagesToFilter);
}
