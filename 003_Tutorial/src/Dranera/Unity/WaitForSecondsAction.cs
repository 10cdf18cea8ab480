/*
 * Delays a chain by a number of seconds with a coroutine started through the contextual base, so
 * breaking the action stops the pending wait.
 */
using System.Collections;
using UnityEngine;

namespace Dranera.Unity
{
    /// <summary>
    /// Represents the action which waits for the certain amount of seconds.
    /// </summary>
    public sealed class WaitForSecondsAction : ContextualAction
    {
        readonly float time;

        public WaitForSecondsAction(float time)
        {
            this.time = time;
        }

        protected override void OnExecute()
        {
            this.ExecuteInContext(this.WaitCoroutine(time));
        }

        IEnumerator WaitCoroutine(float seconds)
        {
            // A delay of about zero continues without waiting on WaitForSeconds.
            if (Mathf.Approximately(seconds, 0f))
            {
                this.InvokeNext();
                yield break;
            }
            yield return new WaitForSeconds(seconds);
            this.InvokeNext();
        }
    }
}
