// Stand-in for the Unity engine: serialized fields, blank placeholders, Instantiate's cloning, JSON assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine.StandIn
{
    /// <summary>The fields that Unity serializes: public or [SerializeField], of a serializable type.</summary>
    internal static class SerializedFields
    {
        private static readonly Dictionary<Type, FieldInfo[]> Cache = new Dictionary<Type, FieldInfo[]>();

        public static bool IsEngineType(Type type)
        {
            return type.Assembly == typeof(Object).Assembly;
        }

        /// <summary>The type's serialized fields, its bases' too (the engine's own types: all their state).</summary>
        public static FieldInfo[] Of(Type type)
        {
            lock (Cache)
            {
                FieldInfo[] fields;
                if (Cache.TryGetValue(type, out fields))
                {
                    return fields;
                }
                List<FieldInfo> found = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public
                        | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
                        {
                            continue;
                        }
                        if (IsEngineType(t)
                            || ((field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                                && !field.IsDefined(typeof(CompilerGeneratedAttribute), false)
                                && IsSerializable(field.FieldType)))
                        {
                            found.Add(field);
                        }
                    }
                }
                fields = found.ToArray();
                Cache[type] = fields;
                return fields;
            }
        }

        public static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && !type.GetElementType().IsArray && IsSerializable(type.GetElementType());
            }
            if (IsList(type))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }
            return IsPlainSerializable(type) || (type.IsValueType && IsEngineType(type));
        }

        /// <summary>A [Serializable] class or struct of the game's (not the framework's, not a delegate).</summary>
        public static bool IsPlainSerializable(Type type)
        {
            return type.IsSerializable && !type.IsAbstract && !type.IsGenericTypeDefinition && !type.IsPrimitive
                && !type.IsEnum && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type)
                && !typeof(Object).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly
                && (type.Namespace == null || !type.Namespace.StartsWith("System", StringComparison.Ordinal));
        }

        public static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        public static object New(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return FormatterServices.GetUninitializedObject(type);
            }
        }
    }

    /// <summary>
    /// Blank placeholders for unset serialized references, as missing art: a Component field gets a child
    /// object named after the field holding a component of its type, a GameObject field a child object, an
    /// asset field an empty asset; each placeholder fills its own fields the same way, to a fixed depth.
    /// Strings become empty, arrays and lists empty, serializable classes new instances, as Unity's do. An
    /// abstract type gets the concrete one that the host names (Engine.RegisterPlaceholder), else nothing.
    /// </summary>
    internal static class Placeholders
    {
        public const int Depth = 6;
        private const int MaxNesting = 7;

        public static void Fill(object target, GameObject owner, int depth)
        {
            Fill(target, owner, depth, 0);
        }

        private static void Fill(object target, GameObject owner, int depth, int nesting)
        {
            foreach (FieldInfo field in SerializedFields.Of(target.GetType()))
            {
                if (SerializedFields.IsEngineType(field.DeclaringType))
                {
                    continue;
                }
                object value = field.GetValue(target);
                try
                {
                    object filled = FillValue(field.FieldType, value, field.Name, owner, depth, nesting);
                    if (!ReferenceEquals(filled, value))
                    {
                        field.SetValue(target, filled);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                }
            }
        }

        private static object FillValue(Type type, object current, string name, GameObject owner, int depth, int nesting)
        {
            if (type == typeof(string))
            {
                return current ?? string.Empty;
            }
            if (type.IsArray)
            {
                return current ?? Array.CreateInstance(type.GetElementType(), 0);
            }
            if (SerializedFields.IsList(type))
            {
                return current ?? Activator.CreateInstance(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (current != null || depth <= 0)
                {
                    return current;
                }
                return Create(type, name, owner, depth - 1);
            }
            if (SerializedFields.IsPlainSerializable(type) && !type.IsValueType && nesting < MaxNesting)
            {
                object instance = current ?? SerializedFields.New(type);
                Fill(instance, owner, depth, nesting + 1);
                return instance;
            }
            return current;
        }

        private static Object Create(Type type, string name, GameObject owner, int depth)
        {
            Type concrete;
            if (type.IsAbstract && Engine.PlaceholderTypes.TryGetValue(type, out concrete))
            {
                type = concrete;
            }
            if (type.IsAbstract || type == typeof(Object) || type == typeof(Component))
            {
                return null;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (owner == null)
                {
                    return null;
                }
                GameObject child = new GameObject(name);
                child.transform.SetParent(owner.transform, false);
                child.layer = owner.layer;
                if (type == typeof(GameObject))
                {
                    return child;
                }
                return Lifecycle.AddComponent(child, type, depth);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                ScriptableObject asset = ScriptableObject.Create(type, depth);
                asset.name = name;
                return asset;
            }
            ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public
                | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (constructor == null)
            {
                return null;
            }
            Object blank = (Object)constructor.Invoke(null);
            blank.name = name;
            return blank;
        }
    }

    /// <summary>Instantiate: clones a hierarchy (references inside it re-pointed to the clones) or an asset.</summary>
    internal static class Cloner
    {
        private const int MaxNesting = 10;

        public static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position,
            Quaternion? rotation)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component originalComponent = original as Component;
            GameObject source = original as GameObject ?? (originalComponent != null ? originalComponent.gameObject : null);
            if (source == null)
            {
                return CloneAsset(original);
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(new ReferenceComparer());
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(source, null, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            clone.name = source.name + "(Clone)";

            Transform t = clone.transform;
            t.localPosition = source.transform.position;
            t.localRotation = source.transform.rotation;
            t.localScale = source.transform.lossyScale;
            if (parent != null)
            {
                if (position.HasValue || worldSpace)
                {
                    t.SetParent(parent, true);
                }
                else
                {
                    t.CopyLocalFrom(source.transform);
                    t.SetParent(parent, false);
                }
            }
            if (position.HasValue)
            {
                t.position = position.Value;
            }
            if (rotation.HasValue)
            {
                t.rotation = rotation.Value;
            }
            clone.SetActive(source.activeSelf || Engine.Prefabs.Contains(source));
            return original is GameObject ? clone : map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(source.name);
            go.SetActive(parent == null ? false : source.activeSelf);
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyLocalFrom(source.transform);
            if (parent != null)
            {
                Engine.RemoveRoot(go);
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component component in source.components)
            {
                if (component is Transform || !Object.IsAlive(component))
                {
                    continue;
                }
                Component copy = Component.Create(component.GetType(), go);
                go.components.Add(copy);
                MonoBehaviour behaviour = copy as MonoBehaviour;
                if (behaviour != null)
                {
                    Engine.Behaviours.Add(behaviour);
                }
                map[component] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(component, copy));
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                CloneTree(child.gameObject, go.transform, map, pairs);
            }
            return go;
        }

        private static Object CloneAsset(Object original)
        {
            Type type = original.GetType();
            ConstructorInfo copyConstructor = type.GetConstructor(new[] { type });
            Object copy;
            if (copyConstructor != null)
            {
                copy = (Object)copyConstructor.Invoke(new object[] { original });
            }
            else
            {
                copy = (Object)SerializedFields.New(type);
                CopyFields(original, copy, new Dictionary<Object, Object>(new ReferenceComparer()));
            }
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject)
            {
                Engine.Assets.Add(copy);
                Lifecycle.CallMessage(copy, "Awake");
                Lifecycle.CallMessage(copy, "OnEnable");
            }
            return copy;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            CopyFields(source, target, map, 0);
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int nesting)
        {
            foreach (FieldInfo field in SerializedFields.Of(source.GetType()))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), map, nesting));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int nesting)
        {
            if (value == null)
            {
                return null;
            }
            Object reference = value as Object;
            if (reference != null)
            {
                Object mapped;
                return map.TryGetValue(reference, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CopyValue(source.GetValue(i), map, nesting), i);
                }
                return copy;
            }
            if (SerializedFields.IsList(type))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, nesting));
                }
                return copy;
            }
            if (!type.IsValueType && SerializedFields.IsPlainSerializable(type) && nesting < MaxNesting)
            {
                object copy = SerializedFields.New(type);
                CopyFields(value, copy, map, nesting + 1);
                return copy;
            }
            return value;
        }

        private sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            public bool Equals(Object x, Object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(Object obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }
    }

    /// <summary>JSON assets: a ScriptableObject's serialized fields filled from a JSON object.</summary>
    internal static class UnityJson
    {
        private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            MissingMemberHandling = MissingMemberHandling.Ignore
        });

        public static ScriptableObject CreateScriptableObject(Type type, JObject json)
        {
            ScriptableObject asset = ScriptableObject.Create(type, 0);
            if (asset != null)
            {
                using (JsonReader reader = json.CreateReader())
                {
                    Serializer.Populate(reader, asset);
                }
            }
            return asset;
        }

        /// <summary>Reads and writes the fields that Unity serializes (engine references excluded).</summary>
        private sealed class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                if (typeof(Object).IsAssignableFrom(objectType) || SerializedFields.IsPlainSerializable(objectType)
                    || (objectType.IsValueType && SerializedFields.IsEngineType(objectType)))
                {
                    return SerializedFields.Of(objectType)
                        .Where(f => !SerializedFields.IsEngineType(f.DeclaringType) || !typeof(Object).IsAssignableFrom(f.DeclaringType))
                        .Where(f => !RefersToEngineObjects(f.FieldType))
                        .Cast<MemberInfo>().ToList();
                }
                return base.GetSerializableMembers(objectType);
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                if (member is FieldInfo)
                {
                    property.Readable = true;
                    property.Writable = true;
                    property.Ignored = false;
                }
                return property;
            }

            private static bool RefersToEngineObjects(Type type)
            {
                if (type.IsArray)
                {
                    return RefersToEngineObjects(type.GetElementType());
                }
                if (SerializedFields.IsList(type))
                {
                    return RefersToEngineObjects(type.GetGenericArguments()[0]);
                }
                return typeof(Object).IsAssignableFrom(type);
            }
        }
    }
}
