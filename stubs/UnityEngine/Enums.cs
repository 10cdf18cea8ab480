// Stand-in for the Unity engine: small enums, LayerMask and the engine's exceptions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>How an object is shown and saved in the editor.</summary>
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    /// <summary>Local or world coordinates.</summary>
    public enum Space
    {
        World = 0,
        Self = 1
    }

    /// <summary>Whether SendMessage needs a receiver.</summary>
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    /// <summary>The anchor of a text.</summary>
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    /// <summary>The pixel format of a texture.</summary>
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    /// <summary>The language of the system.</summary>
    public enum SystemLanguage
    {
        English = 10,
        Unknown = 42
    }

    /// <summary>A set of layers as bits.</summary>
    [Serializable]
    public struct LayerMask
    {
        private static readonly List<string> Names = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", string.Empty, "Water", "UI", string.Empty, string.Empty
        };

        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = new LayerMask();
            mask.m_Mask = intVal;
            return mask;
        }

        /// <summary>
        /// The layer of that name: the built-in ones, then the game's own names, each given the next free
        /// user layer (8-31) the first time it is asked for, as the project's layer settings would hold them.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            lock (Names)
            {
                int index = Names.IndexOf(layerName);
                if (index >= 0 && !string.IsNullOrEmpty(layerName))
                {
                    return index;
                }
                if (string.IsNullOrEmpty(layerName) || Names.Count >= 32)
                {
                    return -1;
                }
                Names.Add(layerName);
                return Names.Count - 1;
            }
        }

        public static string LayerToName(int layer)
        {
            lock (Names)
            {
                return layer >= 0 && layer < Names.Count ? Names[layer] : string.Empty;
            }
        }
    }

    /// <summary>An error of the engine.</summary>
    public class UnityException : Exception
    {
        public UnityException(string message)
            : base(message)
        {
        }
    }

    /// <summary>A needed reference is missing or destroyed.</summary>
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message)
            : base(message)
        {
        }
    }

    /// <summary>A needed component is missing.</summary>
    public class MissingComponentException : Exception
    {
        public MissingComponentException(string message)
            : base(message)
        {
        }
    }
}
