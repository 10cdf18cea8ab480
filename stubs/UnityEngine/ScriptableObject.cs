// Stand-in for the Unity engine: ScriptableObject, a data asset.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>A data asset; CreateInstance makes one and calls its Awake and OnEnable.</summary>
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            return Create(type, 0);
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Create(typeof(T), 0);
        }

        /// <summary>A new instance whose unset serialized values are filled to the given placeholder depth.</summary>
        internal static ScriptableObject Create(Type type, int placeholderDepth)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("Instance of " + type + " couldn't be created because it is not a ScriptableObject type.");
                return null;
            }
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Assets.Add(instance);
            Placeholders.Fill(instance, null, placeholderDepth);
            Lifecycle.CallMessage(instance, "Awake");
            Lifecycle.CallMessage(instance, "OnEnable");
            return instance;
        }
    }
}
