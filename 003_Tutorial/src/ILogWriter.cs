/// <summary>
/// A destination of log objects with a minimum level.
/// </summary>
public interface ILogWriter
{
    void SetConfiguration(LogLevel minLogLevel);

    void WriteLog(LogObject logObject);
}
