using JetBrains.Annotations;

namespace Tutorial
{
    /// <summary> Allows to track whether a battle soldier was reanimated. Usually is used at the beginning of the battle.</summary>
    public sealed class WaitBattleSoldierReanimation : WaitUserAction
    {
        /// <summary>
        /// Start subscribes to nothing here, so this step completes only when Complete is called
        /// elsewhere.
        /// </summary>
        public WaitBattleSoldierReanimation([NotNull] ITutorialActionPointer actionPointer, [NotNull] TutorialLocation requiredLocation)
            : base(actionPointer, requiredLocation)
        {
        }

        protected override void OnStart()
        {
        }

        protected override void OnFinish()
        {
        }

        private void Controller_Completed()
        {
            this.Complete();
        }
    }
}
