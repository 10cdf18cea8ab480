/*
 * A wait action that completes once a given location becomes current, checking that location once
 * per frame after the action starts.
 */
using System.Collections;

namespace Tutorial
{
    /// <summary>Represent success condition of user action by specified location that should containing.</summary>
    public sealed class WaitLocation : WaitUserAction
    {
        private readonly TutorialLocation awaitingLocation;
        
        public WaitLocation(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation,
            TutorialLocation awaitingLocation)
            : base(actionPointer, requiredLocation)
        {
            this.awaitingLocation = awaitingLocation;
        }

        public override string ToString()
        {
            return string.Format("WaitLocation {0}", awaitingLocation);
        }

        protected override void OnStart()
        {
            // The coroutine is started through the base helper, so ending the wait in any way also
            // stops this polling.
            StartCoroutine(WaitCurrentLocation());
        }
        
        private IEnumerator WaitCurrentLocation()
        {
            while (!awaitingLocation.Check())
            {
                yield return null;
            }
            Complete();
        }
    }
}
