using System;
using System.Collections;
using System.Collections.Generic;

namespace Tutorial
{
    /// <summary>
    /// Represent abstract action of a tutorial step that should be done by player in order to complete step.
    /// Extends this class to implement different step action.
    /// </summary>
    public class WaitUserAction
    {
        /// <summary>
        /// Occurs when user completes awaiting action.
        /// </summary>
        public event Action Done;

        /// <summary>
        /// Occurs when user action is become impossible to complete.
        /// </summary>
        public event Action Interrupted;

        private readonly ITutorialActionPointer actionPointer;
        private readonly TutorialLocation requiredLocation;
        /// <summary>
        /// Coroutines started by this action are kept here so that any way the wait ends can stop
        /// them all.
        /// </summary>
        private readonly List<CoroutineExecution> coroutines = new List<CoroutineExecution>();

        public WaitUserAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation)
        {
            AssertUtils.NotNull(actionPointer, "actionPointer");
            AssertUtils.NotNull(requiredLocation, "requiredLocation");

            this.actionPointer = actionPointer;
            this.requiredLocation = requiredLocation;
        }

        /// <summary>
        /// Gets whether user action is waiting for completion.
        /// </summary>
        protected bool IsAwaiting { get; private set; }
        
        /// <summary>
        /// Start user action.
        /// </summary>
        public void StartWait()
        {
            Logger.Log(string.Format("{0} StartWait", this), "TUTORIAL");
            IsAwaiting = true;
            // The location watcher starts before OnStart, so a subclass can rely on the required
            // location being enforced.
            StartCoroutine(CheckLocationsCoroutine());
            if (!IsAwaiting)
            {
                return;
            }
            actionPointer.Show();
            // Runs last. A subclass may complete or interrupt right here, and the events may then
            // fire inside StartWait.
            OnStart();
        }

        /// <summary>
        /// Stop user action.
        /// </summary>
        public void StopWait()
        {
            Logger.Log(string.Format("{0} StopWait", this), "TUTORIAL");
            FinishWait();
            OnFinish();
        }

        /// <summary>
        /// Force to complete user action.
        /// </summary>
        public void Complete()
        {
            Logger.Log(string.Format("{0} Complete", this), "TUTORIAL");
            FinishWait();
            OnFinish();
            // Clean up first, then raise the event, so subscribers see an action that has already
            // stopped.
            OnDone();
        }

        /// <summary>
        /// Stop all coroutine executed by this action and set user action to "interrupted" state.
        /// </summary>
        protected void Interrupt()
        {
            Logger.Log(string.Format("{0} OnImpossibleToDo", this), "TUTORIAL");
            FinishWait();
            OnFinish();
            OnInterrupted();
        }

        /// <summary>
        /// Execute a routine in a coroutine,
        /// so the whole action will be interrupted if at some step requirements not met.
        /// </summary>
        protected void StartCoroutine(IEnumerator coroutineExecutionBlock)
        {
            CoroutineExecution coroutine = CoroutineUtils.StartCoroutine(coroutineExecutionBlock);
            this.coroutines.Add(coroutine);
        }

        /// <summary>
        /// Called when user action is started.
        /// </summary>
        protected virtual void OnStart()
        {
            // By default the action completes at once, giving a step that only shows its message.
            Complete();
        }

        /// <summary>
        /// Called when user action is finished
        /// </summary>
        protected virtual void OnFinish()
        {
        }

        #region Coroutines

        private IEnumerator CheckLocationsCoroutine()
        {
            while (IsAwaiting)
            {
                // This is checked every frame. The loop ends after Interrupt because that call
                // clears IsAwaiting.
                if (requiredLocation.Check())
                {
                    yield return null;
                }
                else
                {
                    // Losing the required location interrupts the wait and does not complete it.
                    Interrupt();
                }
            }
        }

        private void StopAllCoroutines()
        {
            foreach (var coroutine in coroutines)
            {
                coroutine.Stop();
            }
            // Cleared so that a later StartWait does not stop coroutines that have already ended.
            coroutines.Clear();
        }
        #endregion
        
        private void FinishWait()
        {
            StopAllCoroutines();
            actionPointer.Hide();
            IsAwaiting = false;
        }
        
        #region Events rising

        private void OnDone()
        {
            Action handler = Done;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnInterrupted()
        {
            Action handler = Interrupted;
            if (handler != null)
            {
                handler();
            }
        }
        #endregion
    }
}
