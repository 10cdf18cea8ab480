using System;
using System.Collections.Generic;
using System.Linq;

namespace Tutorial
{
    /// <summary>
    /// Represent a part of tutorial that consist one or more step with one or more action in each.
    /// </summary>
    public sealed class TutorialPart : IComparable<TutorialPart>
    {
        /// <summary>
        /// Occur when part of tutorial is finished it's work.
        /// </summary>
        public event Action Finished;

        private readonly List<TutorialStep> stepsQueue;
        private readonly TutorialCondition startCondition;
        private readonly TutorialCondition skipCondition;

        private int currentStepIndex;
        private TutorialStep currentTutorialStep;

        /// <summary>
        /// The steps are copied into a private list, so later changes to the caller's sequence do
        /// not affect this part.
        /// </summary>
        public TutorialPart(IEnumerable<TutorialStep> steps, ITutorialPartData data, TutorialCondition startCondition, TutorialCondition skipCondition)
        {
            this.startCondition = startCondition;
            this.skipCondition = skipCondition;
            this.stepsQueue = new List<TutorialStep>(steps);

            this.Id = data.Id;
            this.CanSkip = data.CanSkip;
            this.Priority = data.Priority;
        }

        /// <summary>
        /// Get the identifier of tutorial part.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Get whether part can be started.
        /// </summary>
        public bool CanStart
        {
            // Evaluated each time it is read, so the answer follows the current game state.
            get { return startCondition.Check(); }
        }

        /// <summary>
        /// Get value whether part should be skipped.
        /// </summary>
        public bool IsShouldBeSkipped
        {
            get { return skipCondition.Check(); }
        }

        /// <summary>
        /// Get value whether part is completed.
        /// </summary>
        public bool IsCompleted { get; private set; }

        /// <summary>
        /// Get value whether or not that current tutorial part can be skipped.
        /// </summary>
        public bool CanSkip { get; private set; }

        /// <summary>
        /// Higher values run first, because the parts manager sorts in ascending order and then
        /// reverses.
        /// </summary>
        public int Priority { get; private set; }

        /// <summary>
        /// Start working.
        /// </summary>
        public void Start()
        {
            // Starts at -1 because HandleNextStep increments before it indexes, so the first step
            // run is step 0.
            currentStepIndex = -1;
            HandleNextStep();
        }

        /// <summary>
        /// Forces to stop all currently active actions and places tutorial part in 'completed' state.
        /// </summary>
        public void Complete()
        {
            // Handlers are removed before Finish. Finish raises the step's Finished event, and
            // with the handler still attached that would advance to the next step.
            if (currentTutorialStep != null)
            {
                RemoveStepEventHandlers(currentTutorialStep);
                // If the part already finished, currentTutorialStep still points at its last step,
                // so that step is finished a second time.
                currentTutorialStep.Finish();
            }

            IsCompleted = true;
            // Raises Finished even if the part has finished before, so every call notifies
            // subscribers.
            OnFinished();
        }

        /// <summary>
        /// Forces to stop all currently active actions and places tutorial part in 'interrupted' state.
        /// </summary>
        public void Interrupt()
        {
            if (currentTutorialStep != null)
            {
                RemoveStepEventHandlers(currentTutorialStep);
                currentTutorialStep.Finish();
            }

            // Completion is left false, so the parts manager keeps this part in its list.
            IsCompleted = false;
            OnFinished();
        }

        public int CompareTo(TutorialPart other)
        {
            // Orders by Priority only. Parts with equal priority have no defined relative order
            // after sorting.
            return Priority.CompareTo(other.Priority);
        }

        private void HandleNextStep()
        {
            currentStepIndex++;
            // A part with no steps completes as soon as it starts.
            if (currentStepIndex < stepsQueue.Count)
            {
                currentTutorialStep = stepsQueue[currentStepIndex];
                // The handlers are attached first, because a step may finish during its own Start
                // when its wait action completes at once.
                StartStep(currentTutorialStep);
            }
            else
            {
                IsCompleted = true;
                OnFinished();
            }
        }

        private void StartStep(TutorialStep tutorialStep)
        {
            // Must come before Start, or a step that finishes at once would raise Finished with no
            // handler attached.
            AddStepEventHandlers(tutorialStep);
            tutorialStep.Start();
        }

        #region Step events handlers

        private void AddStepEventHandlers(TutorialStep tutorialStep)
        {
            tutorialStep.Finished += Step_Finished;
            tutorialStep.ImpossibleToFinish += Step_ImpossibleToFinish;
        }

        private void RemoveStepEventHandlers(TutorialStep tutorialStep)
        {
            tutorialStep.Finished -= Step_Finished;
            tutorialStep.ImpossibleToFinish -= Step_ImpossibleToFinish;
        }

        private void Step_Finished()
        {
            // Detaches from the finished step before the next one starts, so a step never notifies
            // a part it has already left.
            RemoveStepEventHandlers(currentTutorialStep);
            HandleNextStep();
        }

        private void Step_ImpossibleToFinish()
        {
            // A skippable part counts as completed when a step cannot finish. Any other part ends
            // as interrupted and stays pending.
            if (CanSkip)
            {
                IsCompleted = true;
            }
            
            RemoveStepEventHandlers(currentTutorialStep);

            // No later steps run once a step is impossible to finish.
            OnFinished();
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
        #endregion
    }
}
