namespace Tutorial
{
    /// <summary>
    /// The data of one tutorial step: its message and the user action it waits for.
    /// </summary>
    public sealed class TutorialStepData : ITutorialStepData
    {
        public ITutorialMessageData Message { get; set; }

        public ITutorialWaitUserActionData WaitUserAction { get; set; }
    }
}
