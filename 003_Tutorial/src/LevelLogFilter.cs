/// <summary>
/// Passes the logs at or above a minimum level.
/// </summary>
public sealed class LevelLogFilter : ILogObjectFilter
{
    private readonly LogLevel minLogLevel;

    public LevelLogFilter(LogLevel minLogLevel)
    {
        this.minLogLevel = minLogLevel;
    }

    public bool IsLogPasses(LogObject logObject)
    {
        return logObject.Level >= minLogLevel;
    }
}
