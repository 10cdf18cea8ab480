namespace Troopers.Host
{
    /// <summary>
    /// The blank placeholder of a transition reference (the prefab's animation is missing art): it shows and
    /// hides at once and says so.
    /// </summary>
    public sealed class BlankTransition : UITransition
    {
        private bool isVisible = true;

        public override bool IsInProgress
        {
            get { return false; }
        }

        public override bool IsVisible
        {
            get { return isVisible; }
        }

        public override float AnimDuration { get; set; }

        public override void Show(bool isInstant = false)
        {
            ShowImmediately();
            OnShown();
        }

        public override void Hide(bool isInstant = false)
        {
            HideImmediately();
            OnHidden();
        }

        protected override void ShowImmediately()
        {
            isVisible = true;
        }

        protected override void HideImmediately()
        {
            isVisible = false;
        }
    }
}
