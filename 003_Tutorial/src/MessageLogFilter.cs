using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Stops the logs whose message contains one of the given texts.
/// </summary>
public sealed class MessageLogFilter : ILogObjectFilter
{
    private readonly IList<string> messagesToFilter;

    public MessageLogFilter(IList<string> messagesToFilter)
    {
        AssertUtils.NotNull(messagesToFilter, "messagesToFilter");
        this.messagesToFilter = messagesToFilter;
    }

    public bool IsLogPasses(LogObject logObject)
    {
        return !messagesToFilter.Any(message => logObject.Message.Contains(message));
    }
}
