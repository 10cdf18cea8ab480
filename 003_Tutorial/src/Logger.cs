using System;
using UnityEngine;

/// <summary>
/// The client's log: every message goes to the engine's log as "[time] [TAG] message", the form
/// that BugReporter splits back into its group and text.
/// </summary>
public static class Logger
{
    private const string DefaultTag = "UNGROUPED";

    public static void Log(string message)
    {
        Log(message, DefaultTag);
    }

    public static void Log(string message, string tag)
    {
        Debug.Log(Format(message, tag));
    }

    public static void LogWarning(string message)
    {
        LogWarning(message, DefaultTag);
    }

    public static void LogWarning(string message, string tag)
    {
        Debug.LogWarning(Format(message, tag));
    }

    public static void LogError(string message)
    {
        LogError(message, DefaultTag);
    }

    public static void LogError(string message, string tag)
    {
        Debug.LogError(Format(message, tag));
    }

    private static string Format(string message, string tag)
    {
        return string.Format("[{0:HH:mm:ss.fff}] [{1}] {2}", DateTime.Now, string.IsNullOrEmpty(tag) ? DefaultTag : tag, message);
    }
}
