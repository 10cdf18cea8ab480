/*
 * A pointer that can be shown and hidden on demand.
 */
namespace Tutorial
{
	public interface ITutorialActionPointer
	{
		void Show();

		void Hide();
	}
}
