/*
 * A screen that also accepts tutorial input and can show or hide one message.
 */
namespace Tutorial
{
	public interface ITutorialScreen : ITutorialScreenInput
	{
		void ShowMessage(TutorialMessage message);

		void HideMessage();
	}
}
