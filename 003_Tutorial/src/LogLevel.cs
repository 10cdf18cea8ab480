/// <summary>
/// Severity of a log object, from the least to the most severe.
/// </summary>
public enum LogLevel
{
    Debug = 0,
    Warning = 1,
    Error = 2,
    Exception = 3
}
