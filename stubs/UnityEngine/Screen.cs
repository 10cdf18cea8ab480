// Stand-in for the Unity engine: Screen, SystemInfo, QualitySettings, Handheld and TouchScreenKeyboard.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    /// <summary>The game's window: a fixed desktop size.</summary>
    public static class Screen
    {
        public static int width { get { return 1280; } }

        public static int height { get { return 720; } }
    }

    /// <summary>The machine the game runs on.</summary>
    public static class SystemInfo
    {
        public static string deviceModel { get { return Environment.MachineName; } }

        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }

        public static bool supportsGyroscope { get { return false; } }

        /// <summary>The machine's memory in megabytes.</summary>
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }
    }

    /// <summary>The quality level, kept; nothing is rendered.</summary>
    public static class QualitySettings
    {
        public static int qualityLevel { get; private set; }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            qualityLevel = index;
        }
    }

    /// <summary>The handheld device: a desktop does not vibrate.</summary>
    public static class Handheld
    {
        public static void Vibrate()
        {
        }
    }

    /// <summary>The kind of on-screen keyboard.</summary>
    public enum TouchScreenKeyboardType
    {
        Default = 0
    }

    /// <summary>The on-screen keyboard: a desktop has none (isSupported false); an opened one keeps its text.</summary>
    public class TouchScreenKeyboard
    {
        private TouchScreenKeyboard(string text)
        {
            this.text = text;
            active = true;
        }

        public static bool isSupported { get { return false; } }

        public static bool hideInput { get; set; }

        public string text { get; set; }

        public bool active { get; set; }

        public bool done { get; private set; }

        public bool wasCanceled { get; private set; }

        public static TouchScreenKeyboard Open(string text)
        {
            return new TouchScreenKeyboard(text);
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection,
            bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            return new TouchScreenKeyboard(text);
        }
    }
}
