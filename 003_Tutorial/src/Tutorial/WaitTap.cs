/*
 * A wait action that blocks other screen input while it waits and completes on the first click on
 * the tutorial screen.
 */
namespace Tutorial
{
    /// <summary>Represent success condition of user action by click on a screen.</summary>
    public sealed class WaitTap : WaitUserAction
    {
        private readonly ITutorialScreenInput tutorialScreen;
        
        public WaitTap(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation, ITutorialScreenInput tutorialScreen)
            : base(actionPointer, requiredLocation)
        {
            this.tutorialScreen = tutorialScreen;
        }

        protected override void OnStart()
        {
            tutorialScreen.IsInputBlocked = true;
            tutorialScreen.ScreenClick += TutorialScreen_ScreenClick; 
        }

        protected override void OnFinish()
        {
            tutorialScreen.ScreenClick -= TutorialScreen_ScreenClick;
            // OnFinish runs on completion, stop and interruption alike, so input is unblocked
            // however the wait ends.
            tutorialScreen.IsInputBlocked = false;
        }

        #region Tutorial screen event handling
        
        private void TutorialScreen_ScreenClick()
        {
            Complete();
        }
        #endregion
    }
}
