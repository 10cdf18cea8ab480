// Stand-in for the Unity engine: MonoBehaviour, the scripts' base (lifecycle state, coroutines, Invoke).
using System;
using System.Collections;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// The base of scripts: the engine calls their Awake, OnEnable, Start, Update, LateUpdate, OnDisable and
    /// OnDestroy, and runs their coroutines and invokes.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool awoken;

        [NonSerialized]
        internal bool onEnableCalled;

        [NonSerialized]
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        internal override void OnEnabledChanged()
        {
            if (!awoken || !gameObject.activeInHierarchy)
            {
                return;
            }
            if (enabled && !onEnableCalled)
            {
                onEnableCalled = true;
                Lifecycle.CallMessage(this, "OnEnable");
            }
            else if (!enabled && onEnableCalled)
            {
                onEnableCalled = false;
                Lifecycle.CallMessage(this, "OnDisable");
            }
        }

        /// <summary>Runs the routine at once up to its first yield, then each frame as its yields say.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError(string.Format(
                    "Coroutine couldn't be started because the the game object '{0}' is inactive!", name));
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Messages.FindMethod(GetType(), methodName, value != null ? 1 : 0);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError(string.Format("Coroutine '{0}' couldn't be started!", methodName));
                return null;
            }
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError(string.Format(
                    "Coroutine couldn't be started because the the game object '{0}' is inactive!", name));
                return null;
            }
            IEnumerator routine = (IEnumerator)method.Invoke(this, value != null ? new[] { value } : null);
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, c => c.routine == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(this, c => c == routine);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutines.Stop(this, c => c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Coroutines.Stop(this, c => true);
        }

        /// <summary>Calls the method by name after time seconds (scaled).</summary>
        public void Invoke(string methodName, float time)
        {
            Invokes.Add(this, methodName, time, -1f);
        }

        /// <summary>Calls the method by name after time seconds, then every repeatRate seconds.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Invokes.Add(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Invokes.Cancel(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Invokes.Cancel(this, methodName);
        }

    }
}
