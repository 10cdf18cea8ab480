namespace Tutorial
{
    /// <summary>
    /// Represent message content of a tutorial.
    /// </summary>
    public sealed class TutorialMessage
    {
        private readonly ITutorialScreen tutorialScreen;

        public TutorialMessage(ITutorialScreen tutorialScreen, string text)
        {
            this.tutorialScreen = tutorialScreen;
            this.Text = text;
        }

        /// <summary>
        /// Gets text of message.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Gets value whether tutorial message is empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(Text); }
        }

        /// <summary>
        /// Show message. 
        /// </summary>
        public void Show()
        {
            // The screen is passed the whole message, not just the text.
            tutorialScreen.ShowMessage(this);
        }

        /// <summary>
        /// Hide message.
        /// </summary>
        public void Hide()
        {
            tutorialScreen.HideMessage();
        }
    }
}
