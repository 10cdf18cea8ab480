/*
 * Turns wait-action data into a WaitUserAction instance that implementers create from it.
 */
namespace Tutorial
{
    public interface IWaitUserActionsFactory
    {
        WaitUserAction CreateWaitUserAction(ITutorialWaitUserActionData data);
    }
}
