/*
 * Builds tutorial messages bound to the shared tutorial screen, with text translated from the
 * "Tutorial" category using the data's localization key.
 */
namespace Tutorial
{
    public sealed class TutorialMessagesFactory : ITutorialMessagesFactory
    {
        private readonly ITutorialScreen tutorialScreen;

        public TutorialMessagesFactory(ITutorialScreen tutorialScreen)
        {
            this.tutorialScreen = tutorialScreen;
        }
        
        public TutorialMessage CreateMessage(ITutorialMessageData data)
        {
            // Null data still yields a message, with empty text, so callers always get an object
            // back.
            if (data == null)
            {
                return new TutorialMessage(this.tutorialScreen, string.Empty);
            }
            
            string translation = Loc.GetTranslation("Tutorial", data.TextLocalizationKey);
            return new TutorialMessage(this.tutorialScreen, translation);
        }
    }
}
