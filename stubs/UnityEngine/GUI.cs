// Stand-in for the Unity engine: the immediate-mode GUI and Gizmos (state kept, nothing drawn; the host presses layout buttons by their text).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The look of a GUI element in one state.</summary>
    public class GUIStyleState
    {
        public Texture2D background { get; set; }

        public Color textColor { get; set; } = Color.black;
    }

    /// <summary>The look of a GUI element.</summary>
    public class GUIStyle
    {
        private readonly GUIStyleState normalState = new GUIStyleState();

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            alignment = other.alignment;
            normalState.background = other.normalState.background;
            normalState.textColor = other.normalState.textColor;
        }

        public TextAnchor alignment { get; set; }

        public GUIStyleState normal { get { return normalState; } }
    }

    /// <summary>The styles of the GUI's elements.</summary>
    public sealed class GUISkin : ScriptableObject
    {
        private readonly GUIStyle boxStyle = new GUIStyle();
        private readonly GUIStyle labelStyle = new GUIStyle();

        public GUIStyle box { get { return boxStyle; } }

        public GUIStyle label { get { return labelStyle; } }
    }

    /// <summary>The contents of a GUI element.</summary>
    public class GUIContent
    {
        public static GUIContent none { get { return new GUIContent(); } }
    }

    /// <summary>A layout option (width, height).</summary>
    public sealed class GUILayoutOption
    {
        internal GUILayoutOption(string kind, float value)
        {
            Kind = kind;
            Value = value;
        }

        internal string Kind { get; private set; }

        internal float Value { get; private set; }
    }

    /// <summary>
    /// The immediate-mode GUI: its settings are kept; nothing is drawn and nothing is clicked, so the
    /// controls return what they were given.
    /// </summary>
    public static class GUI
    {
        private static GUISkin skinValue;

        /// <summary>The body of a GUI window.</summary>
        public delegate void WindowFunction(int id);

        public static Color color { get; set; } = Color.white;

        public static Color backgroundColor { get; set; } = Color.white;

        public static bool enabled { get; set; } = true;

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static GUISkin skin
        {
            get { return skinValue ?? (skinValue = ScriptableObject.CreateInstance<GUISkin>()); }
        }

        public static void Label(Rect position, string text)
        {
        }

        public static void Box(Rect position, GUIContent content, GUIStyle style)
        {
        }

        public static void DrawTexture(Rect position, Texture image)
        {
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            return value;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            return value;
        }

        /// <summary>
        /// The line typed this frame in place of the text, as a tap selects an input field's whole text
        /// (the text area has the keyboard); the text as it was when nothing is typed.
        /// </summary>
        public static string TextArea(Rect position, string text)
        {
            return Input.inputString.Length > 0 ? Input.inputString : text;
        }

        public static void BeginGroup(Rect position)
        {
        }

        public static void EndGroup()
        {
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            return clientRect;
        }

        public static void DragWindow(Rect position)
        {
        }
    }

    /// <summary>
    /// The immediate-mode GUI's automatic layout: nothing is drawn; a button keeps its text for the frame, and
    /// is clicked in the frame after the host pressed the text that it had (Engine.PressGuiButton).
    /// </summary>
    public static class GUILayout
    {
        private static List<string> drawing = new List<string>();

        /// <summary>The buttons' texts of the last frame.</summary>
        internal static List<string> Drawn { get; private set; } = new List<string>();

        /// <summary>The text of the button that the host pressed, until the frame's end.</summary>
        internal static string Pressed { get; set; }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption("Width", width);
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption("Height", height);
        }

        public static GUILayoutOption MaxWidth(float maxWidth)
        {
            return new GUILayoutOption("MaxWidth", maxWidth);
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
        }

        public static void Box(string text, params GUILayoutOption[] options)
        {
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            drawing.Add(text);
            return text == Pressed;
        }

        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return Button(text, options);
        }

        /// <summary>The frame's buttons become the last frame's; the press is over.</summary>
        internal static void EndFrame()
        {
            Drawn = drawing;
            drawing = new List<string>();
            Pressed = null;
        }

        public static float VerticalSlider(float value, float topValue, float bottomValue, params GUILayoutOption[] options)
        {
            return value;
        }

        public static void Space(float pixels)
        {
        }

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }
    }

    /// <summary>Helpers of the immediate-mode GUI: they change GUI.matrix.</summary>
    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            AroundPivot(Quaternion.Euler(0f, 0f, angle), Vector3.one, pivotPoint);
        }

        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        {
            AroundPivot(Quaternion.identity, new Vector3(scale.x, scale.y, 1f), pivotPoint);
        }

        private static void AroundPivot(Quaternion rotation, Vector3 scale, Vector2 pivot)
        {
            Vector3 p = new Vector3(pivot.x, pivot.y, 0f);
            GUI.matrix = Matrix4x4.TRS(p, Quaternion.identity, Vector3.one) * Matrix4x4.TRS(Vector3.zero, rotation, scale)
                * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }

    /// <summary>Editor gizmos: settings kept, nothing drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawIcon(Vector3 center, string name)
        {
        }

        public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect)
        {
        }
    }
}
