/*
 * Builds an action pointer from the data of a step that waits for a user action.
 */
namespace Tutorial
{
	public interface ITutorialActionPointersFactory
	{
		ITutorialActionPointer CreatePointer(ITutorialWaitUserActionData waitActionData);
	}
}
