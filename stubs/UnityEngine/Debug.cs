// Stand-in for the Unity engine: Debug and LogType (log lines to Engine.LogWriter and Application.logMessageReceived).
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>The kind of a log message.</summary>
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    /// <summary>The engine's log: each message goes to Engine.LogWriter and to Application.logMessageReceived.</summary>
    public static class Debug
    {
        private static readonly object Gate = new object();

        public static void Log(object message)
        {
            Write(LogType.Log, message, null);
        }

        public static void Log(object message, Object context)
        {
            // The context is ignored here, unlike Unity, where it picks the object the console
            // entry points to; the logged text is the same either way.
            Write(LogType.Log, message, null);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, null);
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, message, null);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, null);
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, message, null);
        }

        public static void LogException(Exception exception)
        {
            LogException(exception, null);
        }

        public static void LogException(Exception exception, Object context)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.ToString());
        }

        private static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            if (stackTrace == null)
            {
                // Plain Log messages get an empty stack trace here, while Unity's default settings
                // give them one too.
                stackTrace = type == LogType.Log ? string.Empty : new StackTrace(2, false).ToString();
            }
            lock (Gate)
            {
                TextWriter writer = Engine.LogWriter;
                if (writer != null)
                {
                    writer.WriteLine(type == LogType.Log ? text : type + ": " + (type == LogType.Exception ? stackTrace : text));
                    writer.Flush();
                }
            }
            Application.OnLogMessage(text, stackTrace, type);
        }
    }
}
