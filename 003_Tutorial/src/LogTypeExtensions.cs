using UnityEngine;

/// <summary>
/// Maps the engine's log types to the log levels of the log writers.
/// </summary>
public static class LogTypeExtensions
{
    public static LogLevel ToLogLevel(this LogType logType)
    {
        switch (logType)
        {
            case LogType.Warning:
                return LogLevel.Warning;
            case LogType.Error:
            case LogType.Assert:
                return LogLevel.Error;
            case LogType.Exception:
                return LogLevel.Exception;
            default:
                return LogLevel.Debug;
        }
    }
}
