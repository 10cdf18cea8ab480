using System;
using UnityEngine;

namespace Tutorial
{
    /// <summary>
    /// Unit of tutorial part that represent one separate action or condition(message, visual effect, some listening to user actions, conditions of action will be accepted).
    /// Extends this class to implement different action or conditions.
    /// </summary>
    public class TutorialStep
    {
        /// <summary>
        /// Occurs when step is finished.
        /// </summary>
        public event Action Finished;

        /// <summary>
        /// Occurs when step can't be completed.
        /// </summary>
        public event Action ImpossibleToFinish;

        /// <summary>
        /// Message of step.
        /// </summary>
        public TutorialMessage Message { get; private set; }

        /// <summary>
        /// Wait user action.
        /// </summary>
        public WaitUserAction WaitUserAction { get; private set; }

        public TutorialStep(TutorialMessage message, WaitUserAction waitAction)
        {
            // Both parts are required, and Start and Finish use them without null checks.
            AssertUtils.NotNull(message, "message");
            AssertUtils.NotNull(waitAction, "waitAction");

            Message = message;
            this.WaitUserAction = waitAction;
        }

        /// <summary>
        /// Start working.
        /// </summary>
        public virtual void Start()
        {
            // Handlers go on before the wait starts, because some wait actions complete or
            // interrupt inside StartWait.
            AddWaitEventHanlers();
            Message.Show();
            WaitUserAction.StartWait();
        }

        /// <summary>
        /// Force to finish step.
        /// </summary>
        public void Finish()
        {
            // Detaches and hides first, so the StopWait call below cannot call back into this
            // step.
            Stop();
            WaitUserAction.StopWait();
            // Raised whether the step was forced to finish by the part or its wait action was
            // done.
            OnFinished();
        }

        private void Stop()
        {
            RemoveWaitEventHanlers();
            Message.Hide();
        }

        private void AddWaitEventHanlers()
        {
            WaitUserAction.Done += WaitUserAction_Done;
            WaitUserAction.Interrupted += WaitUserAction_Interrupted;
        }

        private void RemoveWaitEventHanlers()
        {
            WaitUserAction.Done -= WaitUserAction_Done;
            WaitUserAction.Interrupted -= WaitUserAction_Interrupted;
        }

        #region Wait user action events handling

        private void WaitUserAction_Done()
        {
            Finish();
        }

        private void WaitUserAction_Interrupted()
        {
            // The wait action has already stopped itself, so only this step's own cleanup is done
            // here.
            Stop();
            OnImpossibleToFinish();
        }
        #endregion

        #region Events raising

        private void OnFinished()
        {
            Action handler = Finished;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnImpossibleToFinish()
        {
            Action handler = ImpossibleToFinish;
            if (handler != null)
            {
                handler();
            }
        }
        #endregion
    }
}
