/*
 * Attaches TutorialScreenAlienContents to an implementer and detaches them from it.
 */
namespace Tutorial
{
	public interface ITutorialScreenAlienContentsAccess
	{
		void Attach(TutorialScreenAlienContents contents);

		void Detach(TutorialScreenAlienContents contents);
	}
}
