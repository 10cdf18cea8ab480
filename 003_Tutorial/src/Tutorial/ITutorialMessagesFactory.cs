/*
 * Builds a TutorialMessage from its message data.
 */
namespace Tutorial
{
	public interface ITutorialMessagesFactory
	{
		TutorialMessage CreateMessage(ITutorialMessageData data);
	}
}
