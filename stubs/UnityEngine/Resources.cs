// Stand-in for the Unity engine: Resources and TextAsset, loaded from the client's resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>The contents of a text or binary file asset.</summary>
    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset()
            : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text ?? string.Empty);
        }

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public string text
        {
            get
            {
                bool bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF;
                return bom ? Encoding.UTF8.GetString(data, 3, data.Length - 3) : Encoding.UTF8.GetString(data);
            }
        }

        public byte[] bytes { get { return data; } }

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>
    /// Assets by path under Engine.ResourcesFolder ("a/b" is the file a/b.&lt;any extension&gt;): text files as
    /// TextAsset, a ScriptableObject type from a JSON file of its fields (an untyped load of a JSON file with a
    /// top-level "$type" makes that type), images as Texture2D, a prefab from its registered builder. A path with no file, or
    /// an unregistered prefab, gives null, unless the host registered a builder for it (Engine.RegisterResource).
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, Func<Object>> Builders = new Dictionary<string, Func<Object>>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + "|" + path.ToLowerInvariant();
            Object cached;
            if (Loaded.TryGetValue(key, out cached) && Object.IsAlive(cached))
            {
                return cached;
            }
            Object asset = null;
            foreach (string file in FindFiles(path))
            {
                asset = Create(file, systemTypeInstance);
                if (asset != null)
                {
                    break;
                }
            }
            if (asset == null && systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
            {
                asset = Engine.BuildPrefab(path);
            }
            Func<Object> build;
            if (asset == null && Builders.TryGetValue(path.Replace('\\', '/').Trim('/').ToLowerInvariant(), out build))
            {
                asset = build();
                asset = asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
            }
            if (asset != null)
            {
                Loaded[key] = asset;
            }
            return asset;
        }

        /// <summary>Loads at once; the request is done when returned.</summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            return new ResourceRequest { asset = Load(path, type), isDone = true };
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (string key in Loaded.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToArray())
            {
                Loaded.Remove(key);
            }
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }

        internal static void Reset()
        {
            Loaded.Clear();
        }

        private static IEnumerable<string> FindFiles(string path)
        {
            string relative = path.Replace('\\', '/').Trim('/');
            string directory = Path.Combine(Engine.ResourcesFolder, Path.GetDirectoryName(relative) ?? string.Empty);
            string fileName = Path.GetFileName(relative);
            if (!Directory.Exists(directory))
            {
                return Enumerable.Empty<string>();
            }
            return Directory.GetFiles(directory)
                .Where(f => !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)
                    && string.Equals(Path.GetFileNameWithoutExtension(f), fileName, StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f, StringComparer.Ordinal);
        }

        private static Object Create(string file, Type type)
        {
            string extension = Path.GetExtension(file).ToLowerInvariant();
            string assetName = Path.GetFileNameWithoutExtension(file);
            Object asset = null;
            if (type == typeof(Object) && extension == ".json")
            {
                JObject json = TryParseObject(File.ReadAllText(file));
                JToken typeName = json != null ? json["$type"] : null;
                Type declared = typeName != null ? Type.GetType(typeName.ToString()) : null;
                if (declared != null && typeof(ScriptableObject).IsAssignableFrom(declared))
                {
                    json.Remove("$type");
                    asset = UnityJson.CreateScriptableObject(declared, json);
                }
            }
            if (asset == null)
            {
                if (typeof(ScriptableObject).IsAssignableFrom(type) && extension == ".json")
                {
                    JObject json = TryParseObject(File.ReadAllText(file));
                    if (json != null)
                    {
                        json.Remove("$type");
                        asset = UnityJson.CreateScriptableObject(type, json);
                    }
                }
                else if (type.IsAssignableFrom(typeof(TextAsset)) && IsText(extension))
                {
                    asset = new TextAsset(File.ReadAllBytes(file));
                }
                else if (type.IsAssignableFrom(typeof(Texture2D)) && (extension == ".png" || extension == ".jpg"))
                {
                    Texture2D texture = new Texture2D(2, 2);
                    texture.LoadImage(File.ReadAllBytes(file));
                    asset = texture;
                }
            }
            if (asset != null)
            {
                asset.name = assetName;
            }
            return asset;
        }

        private static bool IsText(string extension)
        {
            switch (extension)
            {
                case ".txt":
                case ".json":
                case ".bytes":
                case ".xml":
                case ".csv":
                case ".html":
                case ".htm":
                case ".yaml":
                    return true;
                default:
                    return false;
            }
        }

        private static JObject TryParseObject(string text)
        {
            try
            {
                return JToken.Parse(text) as JObject;
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return null;
            }
        }
    }
}
