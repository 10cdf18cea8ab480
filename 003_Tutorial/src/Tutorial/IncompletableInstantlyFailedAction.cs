namespace Tutorial
{
    /// <summary>Represent wait user incompletable action that is instantly failed when happens.</summary>
    public sealed class IncompletableInstantlyFailedAction : WaitUserAction
    {
        public IncompletableInstantlyFailedAction(ITutorialActionPointer actionPointer,
            TutorialLocation requiredLocation)
            : base(actionPointer, requiredLocation)
        { }
        
        protected override void OnStart()
        {
            // Interrupts at once, so a step that uses this action always reports that it is
            // impossible to finish.
            Interrupt();
        }
    }
}
