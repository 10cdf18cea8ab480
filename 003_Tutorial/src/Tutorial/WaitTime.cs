/*
 * A wait action that completes a fixed number of seconds after it starts.
 */
using System.Collections;
using UnityEngine;

namespace Tutorial
{
    /// <summary>Represent success condition by specified time elapsed.</summary>
    public sealed class WaitTime : WaitUserAction
    {
        private readonly float time;

        public WaitTime(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation, float time)
            : base(actionPointer, requiredLocation)
        {
            this.time = time;
        }

        protected override void OnStart()
        {
            StartCoroutine(WaitCoroutine());
        }

        private IEnumerator WaitCoroutine()
        {
            // WaitForSeconds follows scaled game time. If the action is interrupted before the
            // time is up, this coroutine is stopped and Complete is not reached.
            yield return new WaitForSeconds(time);
            Complete();
        }
    }
}
