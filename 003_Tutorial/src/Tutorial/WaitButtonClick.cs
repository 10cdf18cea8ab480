/*
 * Wait step that completes on a click of a tagged UIEventButton. It subscribes on start and
 * unsubscribes on finish.
 */
using JetBrains.Annotations;

namespace Tutorial
{
    /// <summary>Allows to track a button click.</summary>
    public sealed class WaitButtonClick : WaitUserAction
    {
        private readonly GameObjectTagName buttonTag;

        private UIEventButton button;

        public WaitButtonClick([NotNull] ITutorialActionPointer actionPointer, [NotNull] TutorialLocation requiredLocation, GameObjectTagName buttonTag)
            : base(actionPointer, requiredLocation)
        {
            this.buttonTag = buttonTag;
        }

        protected override void OnStart()
        {
            this.button = GameObjectTag.GetTaggedComponent<UIEventButton>(this.buttonTag, true);

            // A missing button, or one whose own GameObject is inactive, interrupts the step at
            // once. activeSelf ignores parents, so a button under an inactive parent still passes.
            if (this.button && this.button.gameObject.activeSelf)
                this.button.Click += this.Button_Click;
            else
                this.Interrupt();
        }

        protected override void OnFinish()
        {
            if (this.button)
                this.button.Click -= this.Button_Click;
        }

        private void Button_Click()
        {
            this.Complete();
        }
    }
}
