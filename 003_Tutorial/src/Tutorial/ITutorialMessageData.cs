/*
 * Message data that holds only the localization key of the message text.
 */
namespace Tutorial
{
	public interface ITutorialMessageData
	{
		string TextLocalizationKey { get; }

	}
}
