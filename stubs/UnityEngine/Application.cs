// Stand-in for the Unity engine: Application, played as the editor's play mode on a desktop.
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>The platform the game runs on.</summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    /// <summary>
    /// The application as the editor's play mode on a desktop: isEditor and isPlaying are true, the platform
    /// is the desktop's editor, the persistent data path is Engine.PersistentDataPath.
    /// </summary>
    public static class Application
    {
        /// <summary>Receives a log message.</summary>
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static bool isEditor { get { return true; } }

        public static bool isPlaying { get { return true; } }

        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return RuntimePlatform.WindowsEditor;
                }
                return RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXEditor : RuntimePlatform.LinuxEditor;
            }
        }

        /// <summary>Engine.PersistentDataPath, created on demand.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Engine.PersistentDataPath;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The engine version the client was written for.</summary>
        public static string unityVersion { get { return "2017.4.40f1"; } }

        /// <summary>Opens nothing: logs the address and keeps it in Engine.OpenedUrl.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
            Engine.OpenedUrl = url;
        }

        /// <summary>Ignored, as in the editor; logged, and Engine.QuitRequested tells the host.</summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        internal static void OnLogMessage(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler == null)
            {
                return;
            }
            foreach (LogCallback single in handler.GetInvocationList())
            {
                try
                {
                    single(condition, stackTrace, type);
                }
                catch (Exception e)
                {
                    TextWriter writer = Engine.LogWriter;
                    if (writer != null)
                    {
                        writer.WriteLine("Exception in a log handler: " + e);
                    }
                }
            }
        }

        internal static void Reset()
        {
            logMessageReceived = null;
            targetFrameRate = -1;
        }
    }
}
