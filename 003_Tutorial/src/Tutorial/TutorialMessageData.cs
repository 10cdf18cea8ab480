namespace Tutorial
{
    /// <summary>
    /// The data of a tutorial message: the localization key of its text.
    /// </summary>
    public sealed class TutorialMessageData : ITutorialMessageData
    {
        public TutorialMessageData(string textLocalizationKey)
        {
            TextLocalizationKey = textLocalizationKey;
        }

        public string TextLocalizationKey { get; private set; }
    }
}
