/*
 * Delays a chain by a number of frames with a coroutine started through the contextual base, so
 * breaking the action stops the pending wait.
 */
using System.Collections;

namespace Dranera.Unity
{ 
    /// <summary>
    /// Represents the action which waits for the certain amount of frames.
    /// </summary>
    public sealed class WaitFramesAction : ContextualAction
    {
        readonly int framesCount;

        public WaitFramesAction(int framesCount)
        {
            this.framesCount = framesCount;
        }

        protected override void OnExecute()
        {
            this.ExecuteInContext(this.WaitFrames(framesCount));
        }

        IEnumerator WaitFrames(int framesDelay)
        {
            // Each yield return null waits one frame, so a count of 2 continues two frames later;
            // zero or negative counts continue without yielding.
            if (framesDelay > 0)
            {
                int frame = 0;
                while (frame < framesDelay)
                {
                    yield return null;
                    frame++;
                }
            }
            this.InvokeNext();
        }
    }
}
