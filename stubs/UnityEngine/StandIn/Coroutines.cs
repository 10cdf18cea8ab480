// Stand-in for the Unity engine: the coroutine and Invoke schedulers of the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    /// <summary>Runs the scripts' coroutines: each resumes when what it yielded says so.</summary>
    internal static class Coroutines
    {
        private static readonly List<Coroutine> Running = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine(owner, routine, methodName);
            Running.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        public static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine coroutine in Running.ToArray())
            {
                if (coroutine.owner == (object)owner && !coroutine.finished && which(coroutine))
                {
                    Finish(coroutine);
                }
            }
        }

        public static void Clear()
        {
            foreach (Coroutine coroutine in Running.ToArray())
            {
                coroutine.finished = true;
            }
            Running.Clear();
        }

        /// <summary>Resumes every coroutine whose wait is over (endOfFrame: those waiting for the frame's end).</summary>
        public static void Resume(bool endOfFrame)
        {
            foreach (Coroutine coroutine in Running.ToArray())
            {
                if (coroutine.finished)
                {
                    continue;
                }
                if (!Object.IsAlive(coroutine.owner) || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    Finish(coroutine);
                    continue;
                }
                if ((coroutine.waitingFor is WaitForEndOfFrame) == endOfFrame && IsReady(coroutine))
                {
                    Advance(coroutine);
                }
            }
        }

        private static bool IsReady(Coroutine coroutine)
        {
            object waitingFor = coroutine.waitingFor;
            if (waitingFor is WaitForEndOfFrame)
            {
                return true;
            }
            if (Time.frameCount <= coroutine.yieldFrame)
            {
                return false;
            }
            if (waitingFor is WaitForSeconds)
            {
                return Time.time >= coroutine.resumeTime;
            }
            Coroutine other = waitingFor as Coroutine;
            if (other != null)
            {
                return other.finished;
            }
            AsyncOperation operation = waitingFor as AsyncOperation;
            if (operation != null)
            {
                return operation.isDone;
            }
            CustomYieldInstruction custom = waitingFor as CustomYieldInstruction;
            if (custom != null)
            {
                return !custom.keepWaiting;
            }
            // Any other yielded value resumes at the first Update-phase pass of a later frame,
            // WaitForFixedUpdate among them; Unity resumes WaitForFixedUpdate after the next
            // FixedUpdate.
            return true;
        }

        private static void Advance(Coroutine coroutine)
        {
            while (!coroutine.finished)
            {
                IEnumerator top = coroutine.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e,
                        coroutine.owner);
                    Finish(coroutine);
                    return;
                }
                if (coroutine.finished)
                {
                    return;
                }
                if (!moved)
                {
                    coroutine.stack.Pop();
                    if (coroutine.stack.Count == 0)
                    {
                        Finish(coroutine);
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                IEnumerator nested = yielded as IEnumerator;
                if (nested != null && !(yielded is CustomYieldInstruction))
                {
                    coroutine.stack.Push(nested);
                    continue;
                }
                coroutine.waitingFor = yielded;
                coroutine.yieldFrame = Time.frameCount;
                WaitForSeconds wait = yielded as WaitForSeconds;
                coroutine.resumeTime = wait != null ? Time.time + wait.seconds : 0f;
                return;
            }
        }

        private static void Finish(Coroutine coroutine)
        {
            coroutine.finished = true;
            Running.Remove(coroutine);
        }
    }

    /// <summary>The pending Invoke and InvokeRepeating calls.</summary>
    internal static class Invokes
    {
        private sealed class Entry
        {
            public MonoBehaviour Owner;
            public string MethodName;
            public float Time;
            public float RepeatRate;
            public int Frame;
            public bool Cancelled;
        }

        private static readonly List<Entry> Pending = new List<Entry>();

        public static void Add(MonoBehaviour owner, string methodName, float delay, float repeatRate)
        {
            Pending.Add(new Entry
            {
                Owner = owner,
                MethodName = methodName,
                Time = UnityEngine.Time.time + delay,
                RepeatRate = repeatRate,
                Frame = UnityEngine.Time.frameCount
            });
        }

        public static void Cancel(MonoBehaviour owner, string methodName)
        {
            foreach (Entry entry in Pending.Where(e => e.Owner == (object)owner && (methodName == null || e.MethodName == methodName)))
            {
                entry.Cancelled = true;
            }
            Pending.RemoveAll(e => e.Cancelled);
        }

        public static void Clear()
        {
            Pending.Clear();
        }

        /// <summary>Calls the invokes that are due; a repeating one is scheduled again.</summary>
        public static void Run()
        {
            foreach (Entry entry in Pending.ToArray())
            {
                if (entry.Cancelled || UnityEngine.Time.frameCount <= entry.Frame || UnityEngine.Time.time < entry.Time)
                {
                    continue;
                }
                if (!Object.IsAlive(entry.Owner))
                {
                    entry.Cancelled = true;
                    continue;
                }
                if (entry.RepeatRate >= 0f)
                {
                    entry.Time += entry.RepeatRate;
                    entry.Frame = UnityEngine.Time.frameCount;
                }
                else
                {
                    entry.Cancelled = true;
                }
                MethodInfo method = Messages.FindMethod(entry.Owner.GetType(), entry.MethodName, 0);
                if (method == null)
                {
                    Debug.LogError(string.Format("Trying to Invoke method: {0}.{1} couldn't be called.",
                        entry.Owner.GetType().Name, entry.MethodName));
                    continue;
                }
                try
                {
                    method.Invoke(entry.Owner, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e, entry.Owner);
                }
            }
            Pending.RemoveAll(e => e.Cancelled);
        }
    }
}
