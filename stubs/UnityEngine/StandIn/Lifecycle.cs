// Stand-in for the Unity engine: the scripts' lifecycle (adding components, activation, engine messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    /// <summary>Adds components and calls Awake, OnEnable and OnDisable as objects become active or not.</summary>
    internal static class Lifecycle
    {
        public static Component AddComponent(GameObject go, Type componentType, int placeholderDepth)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (componentType == typeof(Transform))
            {
                return go.transform;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && !required.IsAbstract && go.GetComponent(required) == null)
                    {
                        AddComponent(go, required, placeholderDepth);
                    }
                }
            }
            Component component;
            try
            {
                component = Component.Create(componentType, go);
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                return null;
            }
            go.components.Add(component);
            // Unset serialized references get blank placeholder objects here; Unity adds nothing
            // on AddComponent and leaves such references null.
            Placeholders.Fill(component, go, placeholderDepth);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                Engine.Behaviours.Add(behaviour);
                if (go.activeInHierarchy)
                {
                    Wake(behaviour);
                }
            }
            return component;
        }

        /// <summary>Awake (the first time) and OnEnable (when enabled) for a script on an active object.</summary>
        public static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                CallMessage(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.onEnableCalled && Object.IsAlive(behaviour)
                && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.onEnableCalled = true;
                CallMessage(behaviour, "OnEnable");
            }
        }

        /// <summary>After a change of active state or parent: wakes or disables what changed in the subtree.</summary>
        public static void OnHierarchyActivityChanged(GameObject go, bool wasActiveInHierarchy)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActiveInHierarchy)
            {
                return;
            }
            if (now)
            {
                Activate(go);
            }
            else
            {
                Deactivate(go);
            }
        }

        private static void Activate(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && Object.IsAlive(behaviour) && go.activeInHierarchy)
                {
                    Wake(behaviour);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf && child.gameObject.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        /// <summary>OnDisable for the enabled scripts of the subtree; their coroutines stop.</summary>
        public static void Deactivate(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null)
                {
                    continue;
                }
                Coroutines.Stop(behaviour, c => true);
                if (behaviour.onEnableCalled)
                {
                    behaviour.onEnableCalled = false;
                    CallMessage(behaviour, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        /// <summary>
        /// Calls the script's engine message (any access, declared on its class or a base) if it has one; an
        /// exception is logged. A Start that returns IEnumerator runs as a coroutine.
        /// </summary>
        public static void CallMessage(Object target, string message)
        {
            MethodInfo method = Messages.FindMethod(target.GetType(), message, 0);
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(target, null);
                IEnumerator routine = result as IEnumerator;
                MonoBehaviour behaviour = target as MonoBehaviour;
                if (routine != null && behaviour != null && Object.IsAlive(behaviour) && behaviour.gameObject.activeInHierarchy)
                {
                    Coroutines.Start(behaviour, routine, message);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
            }
        }

    }

    /// <summary>Methods found by name on scripts (engine messages, SendMessage, Invoke).</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> Cache = new Dictionary<(Type, string, int), MethodInfo>();

        public static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            (Type, string, int) key = (type, name, parameterCount);
            lock (Cache)
            {
                MethodInfo found;
                if (Cache.TryGetValue(key, out found))
                {
                    return found;
                }
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                            | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount
                            && !m.IsGenericMethodDefinition);
                    if (found != null)
                    {
                        break;
                    }
                }
                Cache[key] = found;
                return found;
            }
        }

        /// <summary>Calls the method on every script of the (active) objects; with value, a one-parameter method gets it.</summary>
        public static void Send(GameObject[] targets, string methodName, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets)
            {
                if (!Object.IsAlive(go) || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour == null || !Object.IsAlive(behaviour))
                    {
                        continue;
                    }
                    MethodInfo method = FindMethod(behaviour.GetType(), methodName, 1);
                    object[] arguments = new[] { value };
                    if (method == null || (!hasValue && method.GetParameters()[0].ParameterType.IsValueType))
                    {
                        method = FindMethod(behaviour.GetType(), methodName, 0);
                        arguments = null;
                    }
                    if (method == null)
                    {
                        continue;
                    }
                    received = true;
                    try
                    {
                        method.Invoke(behaviour, arguments);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException ?? e, behaviour);
                    }
                    catch (ArgumentException e)
                    {
                        Debug.LogException(e, behaviour);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError(string.Format("SendMessage {0} has no receiver!", methodName));
            }
        }
    }
}
