using System;
using System.Collections.Generic;

/// <summary>
/// One log record for the log writers: its time, level and message, with further data under named
/// keys.
/// </summary>
public sealed class LogObject
{
    private const string TimeDataKey = "time";
    private const string LevelDataKey = "level";
    private const string MessageDataKey = "message";

    public LogObject(DateTime time, LogLevel level, string message)
    {
        Time = time;
        Level = level;
        Message = message ?? string.Empty;
        Data = new Dictionary<string, object>
        {
            { TimeDataKey, time },
            { LevelDataKey, level.ToString() },
            { MessageDataKey, Message }
        };
    }

    public DateTime Time { get; private set; }

    public LogLevel Level { get; private set; }

    public string Message { get; private set; }

    public IDictionary<string, object> Data { get; private set; }
}
