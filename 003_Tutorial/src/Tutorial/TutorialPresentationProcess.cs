/*
 * Drives a set of tutorial parts by polling. Start subscribes to part completions and starts a
 * coroutine that runs every half second while the tutorial is enabled and no part is running. On
 * each pass it first completes every part whose skip condition holds, then starts the first part
 * that can start. Parts that finish completed are reported to the tutorial through the same
 * CompletePart call that skipped parts use. Stop interrupts the running part and ends the polling.
 */
using System.Collections;
using UnityEngine;

namespace Tutorial
{
    /// <summary>
    /// Responsible for presentation tutorial content taken from tutorial manager.
    /// </summary>
    public sealed class TutorialPresentationProcess
    {
        private const float MANAGER_UPDATE_DELAY = 0.5f;

        private readonly ITutorial tutorial;
        
        private TutorialPartsManager tutorialPartsManager;
        private CoroutineExecution tutorialPartsUpdateCoroutine;

        public TutorialPresentationProcess(ITutorial tutorial)
        {
            this.tutorial = tutorial;
        }

        public void Start(TutorialPartsManager tutorialPartsManager)
        {
            this.tutorialPartsManager = tutorialPartsManager;
            this.tutorialPartsManager.PartCompleted += TutorialPartsManager_TutorialPartCompleted;

            tutorialPartsUpdateCoroutine = CoroutineUtils.StartCoroutine(UpdateTutorialPartsCoroutine());
        }

        public void Stop()
        {
            if (tutorialPartsManager != null)
            {
                tutorialPartsManager.InterruptCurrentPart();
            }

            if (tutorialPartsUpdateCoroutine != null)
            {
                tutorialPartsUpdateCoroutine.Stop();
            }
        }

        private IEnumerator UpdateTutorialPartsCoroutine()
        {
            while (true)
            {
                if (tutorial.IsEnabled && tutorialPartsManager.IsTutorialIdle)
                {
                    SkipObsoleteTutorialParts();
                    TryStartNextTutorialPart();
                }
                // The completion check comes after the update and before the first wait, so
                // polling ends on the first pass in which the tutorial reports completion.
                if (tutorial.IsCompleted)
                {
                    Logger.Log("Tutorial is completed.", "TUTORIAL");
                    break;
                }

                yield return new WaitForSeconds(MANAGER_UPDATE_DELAY);
            }
        }

        private void SkipObsoleteTutorialParts()
        {
            // Each pass marks one part completed, and GetPartToSkip ignores completed parts, so
            // the loop ends after at most as many passes as there are parts.
            for (bool skipped = TrySkipNextTutorialPart(); skipped; skipped = TrySkipNextTutorialPart())
            {
            }
        }

        private void TryStartNextTutorialPart()
        {
            TutorialPart tutorialPart = tutorialPartsManager.GetPartToStart();
            if (tutorialPart != null)
            {
                tutorialPartsManager.StartPart(tutorialPart);
            }
        }

        private bool TrySkipNextTutorialPart()
        {
            TutorialPart tutorialPart = tutorialPartsManager.GetPartToSkip();
            if (tutorialPart != null)
            {
                tutorialPartsManager.SkipPart(tutorialPart);
                // SkipPart completes a part that was never started, so the parts manager raises no
                // PartCompleted for it; the tutorial has to be told here instead.
                CompleteTutorialPart(tutorialPart.Id);
                return true;
            }
            return false;
        }

        private void CompleteTutorialPart(string partName)
        {
            tutorial.CompletePart(partName);
        }

        #region Tutorial manager events handling

        private void TutorialPartsManager_TutorialPartCompleted(string partName)
        {
            CompleteTutorialPart(partName);
        }
        #endregion
    }
}
