// Stand-in for the Unity engine: renderers, materials, shaders, meshes, lights and render settings (state only, nothing drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Draws an object's mesh: keeps its materials and state; draws nothing.</summary>
    public class Renderer : Component
    {
        private Material sharedMaterialValue;
        private Material[] sharedMaterialsValue = new Material[0];

        [NonSerialized]
        private bool instanced;

        public bool enabled { get; set; } = true;

        public int lightmapIndex { get; set; } = -1;

        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);

        public bool isVisible
        {
            // No camera is simulated here, so the renderer counts as visible whenever it is
            // enabled and its object is active in the hierarchy; Unity reports it visible only
            // while some camera sees it.
            get { return enabled && gameObject.activeInHierarchy; }
        }

        /// <summary>The shared material (the first one); a blank one when none is set.</summary>
        public Material sharedMaterial
        {
            get
            {
                // With no material set, this stub makes and keeps a Standard material, and
                // sharedMaterials then holds just that one; Unity gives null instead.
                if (sharedMaterialValue == null)
                {
                    sharedMaterialValue = new Material(Shader.Find("Standard"));
                    sharedMaterialsValue = new[] { sharedMaterialValue };
                }
                return sharedMaterialValue;
            }
            set
            {
                sharedMaterialValue = value;
                sharedMaterialsValue = new[] { value };
                instanced = false;
            }
        }

        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    instanced = true;
                }
                return sharedMaterialValue;
            }
            set
            {
                sharedMaterial = value;
                instanced = true;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])sharedMaterialsValue.Clone(); }
            set
            {
                sharedMaterialsValue = value ?? new Material[0];
                sharedMaterialValue = sharedMaterialsValue.Length > 0 ? sharedMaterialsValue[0] : null;
                instanced = false;
            }
        }

        public Material[] materials
        {
            get
            {
                if (sharedMaterialsValue.Length == 0)
                {
                    return new[] { material };
                }
                // Returns the shared materials themselves, not per-renderer copies as Unity's
                // materials does, so a change to one reaches every renderer that shares it.
                return (Material[])sharedMaterialsValue.Clone();
            }
            set
            {
                sharedMaterialsValue = value ?? new Material[0];
                sharedMaterialValue = sharedMaterialsValue.Length > 0 ? sharedMaterialsValue[0] : null;
                instanced = true;
            }
        }

        /// <summary>The world box of the object's mesh (a point at its position when it has none).</summary>
        public virtual Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Mesh mesh = filter != null ? filter.sharedMesh : null;
                return mesh != null ? Physics.TransformBounds(transform, mesh.bounds) : new Bounds(transform.position, Vector3.zero);
            }
        }
    }

    /// <summary>Renders the mesh of its MeshFilter.</summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Renders a skinned mesh.</summary>
    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones { get; set; } = new Transform[0];

        public Transform rootBone { get; set; }

        public Mesh sharedMesh { get; set; }

        /// <summary>The box of the mesh in the object's local space.</summary>
        public Bounds localBounds { get; set; }
    }

    /// <summary>Renders a line.</summary>
    public class LineRenderer : Renderer
    {
    }

    /// <summary>Renders a trail behind a moving object.</summary>
    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }

    /// <summary>Holds the mesh of an object.</summary>
    public class MeshFilter : Component
    {
        private Mesh meshValue;

        public Mesh sharedMesh
        {
            get { return meshValue; }
            set { meshValue = value; }
        }

        /// <summary>The object's mesh (a blank one when none is set).</summary>
        public Mesh mesh
        {
            get { return meshValue ?? (meshValue = new Mesh()); }
            set { meshValue = value; }
        }
    }

    /// <summary>A mesh: vertices and colours; its bounds enclose the vertices.</summary>
    public sealed class Mesh : Object
    {
        private Vector3[] verticesValue = new Vector3[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])verticesValue.Clone(); }
            set { verticesValue = value ?? new Vector3[0]; }
        }

        public Color[] colors { get; set; } = new Color[0];

        public Bounds bounds
        {
            get
            {
                if (verticesValue.Length == 0)
                {
                    return new Bounds(Vector3.zero, Vector3.zero);
                }
                Bounds b = new Bounds(verticesValue[0], Vector3.zero);
                foreach (Vector3 v in verticesValue)
                {
                    b.Encapsulate(v);
                }
                return b;
            }
        }
    }

    /// <summary>A shader, by name; Find gives the same one for a name.</summary>
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> Known = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        public int maximumLOD { get; set; } = -1;

        public static Shader Find(string name)
        {
            lock (Known)
            {
                Shader shader;
                // Any name gives a shader, made on the first request and kept for later ones;
                // Unity's Find gives null for a shader it does not know.
                if (!Known.TryGetValue(name, out shader) || shader == null)
                {
                    shader = new Shader { name = name };
                    Known[name] = shader;
                }
                return shader;
            }
        }
    }

    /// <summary>A material: a shader and its named properties, kept as set.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        private Material()
            : this(Shader.Find("Standard"))
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            name = source.name;
            foreach (KeyValuePair<string, object> property in source.properties)
            {
                properties[property.Key] = property.Value;
            }
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; } = 2000;

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return Get<Texture>("_MainTex", null); }
            set { properties["_MainTex"] = value; }
        }

        public void SetColor(string name, Color value)
        {
            properties[name] = value;
        }

        public Color GetColor(string name)
        {
            return Get(name, Color.white);
        }

        public void SetFloat(string name, float value)
        {
            properties[name] = value;
        }

        public float GetFloat(string name)
        {
            return Get(name, 0f);
        }

        public void SetVector(string name, Vector4 value)
        {
            properties[name] = value;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            properties[name + "_ST_Offset"] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            return Get(name + "_ST_Offset", Vector2.zero);
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            properties[name + "_ST_Scale"] = value;
        }

        public Vector2 GetTextureScale(string name)
        {
            return Get(name + "_ST_Scale", Vector2.one);
        }

        private T Get<T>(string key, T fallback)
        {
            object value;
            return properties.TryGetValue(key, out value) && value is T ? (T)value : fallback;
        }
    }

    /// <summary>A light: kept as set; lights nothing.</summary>
    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    /// <summary>The scene's fog settings, kept as set.</summary>
    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.grey;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
    }

    /// <summary>One baked lightmap.</summary>
    public sealed class LightmapData
    {
        public Texture2D lightmapLight { get; set; }
    }

    /// <summary>The scene's lightmaps, kept as set.</summary>
    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
    }
}
