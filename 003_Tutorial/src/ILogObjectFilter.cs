/// <summary>
/// Decides whether a log object goes on to its writer.
/// </summary>
public interface ILogObjectFilter
{
    bool IsLogPasses(LogObject logObject);
}
