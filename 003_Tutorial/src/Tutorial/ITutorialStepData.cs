/*
 * Pairs a tutorial step's message data with the data for the user action it waits for.
 */
namespace Tutorial
{
    public interface ITutorialStepData
    {
        ITutorialMessageData Message { get; }
        ITutorialWaitUserActionData WaitUserAction { get; }
    }
}
