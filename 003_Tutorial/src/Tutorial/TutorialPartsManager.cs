using System;
using System.Collections.Generic;

namespace Tutorial
{
    /// <summary>
    /// Provide functionality to get tutorial part by specified condition, complete and interrupt tutorial parts.
    /// </summary>
    public sealed class TutorialPartsManager
    {
        /// <summary>
        /// Occur when current tutorial part is completed.
        /// </summary>
        public event Action<string> PartCompleted;

        private readonly List<TutorialPart> parts;
        private TutorialPart currentTutorialPart;

        public TutorialPartsManager(IEnumerable<TutorialPart> parts)
        {
            // Copies the parts, then sorts them by Priority and reverses, giving descending
            // priority. With priorities 1, 5, 3 the order becomes 5, 3, 1.
            this.parts = new List<TutorialPart>(parts);
            this.parts.Sort();
            this.parts.Reverse();
        }

        /// <summary>
        /// Get value indicating whether tutorial manager is idle and there is no current part.
        /// </summary>
        public bool IsTutorialIdle
        {
            // This goes back to null only when the current part raises Finished.
            get { return currentTutorialPart == null; }
        }

        /// <summary>
        /// Gets all parts.
        /// </summary>
        public IEnumerable<TutorialPart> Parts
        {
            get { return parts; }
        }

        /// <summary>
        /// Gets first part that is not completed and can be started.
        /// </summary>
        public TutorialPart GetPartToStart()
        {
            // Returns the highest-priority pending part that can start, or null.
            return GetFirstNotCompletedPart(part => part.CanStart);
        }

        /// <summary>
        /// Gets first part that is not completed and should be skipped.
        /// </summary>
        public TutorialPart GetPartToSkip()
        {
            // Returns the highest-priority pending part whose skip condition holds, or null.
            return GetFirstNotCompletedPart(part => part.IsShouldBeSkipped);
        }

        /// <summary>
        /// Start specified tutorial part.
        /// </summary>
        public void StartPart(TutorialPart tutorialPart)
        {
            Logger.Log(string.Format("Start tutorial part {0}.", tutorialPart.Id), "TUTORIAL");
            currentTutorialPart = tutorialPart;
            // Subscribed before Start, because a part with no steps finishes inside Start.
            currentTutorialPart.Finished += TutorialPart_Finished;
            currentTutorialPart.Start();
        }

        /// <summary>
        /// Skip specified tutorial part.
        /// </summary>
        public void SkipPart(TutorialPart tutorialPart)
        {
            Logger.Log(string.Format("Skip tutorial part {0}.", tutorialPart.Id), "TUTORIAL");
            // The skipped part is not removed from the list. Its IsCompleted flag is what keeps it
            // from being found again.
            tutorialPart.Complete();
        }

        /// <summary>
        /// Skip current tutorial part.
        /// </summary>
        public void SkipCurrentPart()
        {
            // A part that cannot be skipped is left running.
            if (currentTutorialPart != null && currentTutorialPart.CanSkip)
            {
                SkipPart(currentTutorialPart);
            }
        }

        /// <summary>
        /// Interrupt current tutorial part.
        /// </summary>
        public void InterruptCurrentPart()
        {
            if (currentTutorialPart != null)
            {
                Logger.Log(string.Format("Interrupt tutorial part {0}.", currentTutorialPart.Id), "TUTORIAL");
                // Its Finished handler then clears the current part. The part is not removed from
                // the list.
                currentTutorialPart.Interrupt();
            }
        }

        private TutorialPart GetFirstNotCompletedPart(Predicate<TutorialPart> condition = null)
        {
            foreach (TutorialPart part in parts)
            {
                bool isNotCompleted = !part.IsCompleted;
                // A null condition matches any part that is not completed.
                bool fitToCondition = condition == null || condition(part);
                if (isNotCompleted && fitToCondition)
                {
                    return part;
                }
            }
            return null;
        }

        private void FinishCurrentTutorialPart()
        {
            Logger.Log(string.Format("{0} tutorial part {1}.", currentTutorialPart.IsCompleted ? "Complete" : "Interrupt", currentTutorialPart.Id), "TUTORIAL");

            // Only completed parts are removed and reported. Interrupted parts stay in the list to
            // be started again later.
            if (currentTutorialPart.IsCompleted)
            {
                parts.Remove(currentTutorialPart);
                // This notifies subscribers, and the presentation process records the part as
                // completed.
                OnPartCompleted(currentTutorialPart.Id);
            }

            // Cleared last, so the polling loop stays out until logging and notification are done.
            currentTutorialPart = null;
        }
        #region Tutorial part events handler

        private void TutorialPart_Finished()
        {
            // Unsubscribes first, so a second Finished from the same part does not run this
            // handler again after the current part has been cleared.
            currentTutorialPart.Finished -= TutorialPart_Finished;
            FinishCurrentTutorialPart();
        }
        #endregion

        #region Events raising

        private void OnPartCompleted(string name)
        {
            Action<string> handler = PartCompleted;
            if (handler != null)
            {
                handler(name);
            }
        }
        #endregion
    }
}
