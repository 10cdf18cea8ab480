/*
 * Lets a log object pass only when its client version is found in the supported list, so an empty
 * list blocks every log.
 */
using System.Collections.Generic;

public sealed class ClientVersionLogFilter : ILogObjectFilter
{
  private readonly IList<string> supportedClientVersions;

  public ClientVersionLogFilter(IList<string> supportedClientVersions)
  {
    this.supportedClientVersions = supportedClientVersions;
  }

  public bool IsLogPasses(LogObject logObject)
  {
    return supportedClientVersions.Contains(logObject.GetClientVersion());
  }
}
