/*
 * Holds the key of a tutorial text message. The parameterless constructor leaves the key null.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class TutorialTextMessage
    {
        public TutorialTextMessage()
        {
        }

        public TutorialTextMessage(string messageKey)
        {
            MessageKey = messageKey;
        }

        public string MessageKey { get; set; }
    }
}
