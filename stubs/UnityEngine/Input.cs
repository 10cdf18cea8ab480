// Stand-in for the Unity engine: Input, Touch, Gyroscope and KeyCode (input that the host sets).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A key of the keyboard.</summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        K = 107,
        F1 = 282
    }

    /// <summary>The phase of a touch.</summary>
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>One finger on the screen.</summary>
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public float maximumPossiblePressure { get; set; }
    }

    /// <summary>The device's gyroscope: at rest unless the host says otherwise.</summary>
    public sealed class Gyroscope
    {
        internal Gyroscope()
        {
            attitude = Quaternion.identity;
        }

        public bool enabled { get; set; }
        public Quaternion attitude { get; internal set; }
        public Vector3 rotationRateUnbiased { get; internal set; }
    }

    /// <summary>Keys, touches, pointer and axes, as Engine's input calls set them.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Up = new HashSet<KeyCode>();
        private static Touch[] touches = new Touch[0];
        private static Gyroscope gyroscope = new Gyroscope();

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>The characters typed on the keyboard this frame.</summary>
        public static string inputString { get; internal set; } = string.Empty;

        public static int touchCount { get { return touches.Length; } }

        public static bool touchPressureSupported { get { return false; } }

        public static Gyroscope gyro { get { return gyroscope; } }

        /// <summary>True during the frame after the key was pressed.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return Down.Contains(key);
        }

        /// <summary>The key by its name ("space", "k", "f1", ...), as GetKeyDown(KeyCode).</summary>
        public static bool GetKeyDown(string name)
        {
            KeyCode key;
            return Enum.TryParse(name, true, out key) && GetKeyDown(key);
        }

        /// <summary>True during the frame after the key was released.</summary>
        public static bool GetKeyUp(KeyCode key)
        {
            return Up.Contains(key);
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touches.Length)
            {
                throw new UnityException("Index out of bounds.");
            }
            return touches[index];
        }

        /// <summary>No axis is moved: the desktop has no joystick or tilt.</summary>
        public static float GetAxis(string axisName)
        {
            return 0f;
        }

        internal static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && Held.Add(key))
            {
                Down.Add(key);
            }
            else if (!pressed && Held.Remove(key))
            {
                Up.Add(key);
            }
        }

        internal static void SetTouches(Touch[] current)
        {
            touches = current ?? new Touch[0];
        }

        internal static void EndFrame()
        {
            Down.Clear();
            Up.Clear();
            inputString = string.Empty;
        }

        internal static void Reset()
        {
            Held.Clear();
            Down.Clear();
            Up.Clear();
            touches = new Touch[0];
            mousePosition = Vector3.zero;
            inputString = string.Empty;
            gyroscope = new Gyroscope();
        }
    }
}
