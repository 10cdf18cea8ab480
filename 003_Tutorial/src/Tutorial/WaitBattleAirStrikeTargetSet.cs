using Dranera.Troopers.Common.Simulation;

using JetBrains.Annotations;

namespace Tutorial
{
    /// <summary>
    /// Tutorial wait step that passes its action pointer and required location to WaitUserAction;
    /// its start and finish hooks add nothing.
    /// </summary>
    public sealed class WaitBattleAirStrikeTargetSet : WaitUserAction
    {
        public WaitBattleAirStrikeTargetSet([NotNull] ITutorialActionPointer actionPointer, [NotNull] TutorialLocation requiredLocation)
            : base(actionPointer, requiredLocation)
        {
        }

        protected override void OnStart()
        {
        }

        protected override void OnFinish()
        {
        }

        private AirStrikeMode GetAirStrikeMode()
        {
            return null;
        }

        /// <summary>
        /// Completion goes through the base Complete.
        /// </summary>
        private void AirStrikeMode_Completed()
        {
            this.Complete();
        }

        /// <summary>
        /// Any mode switch, whichever mode it is, ends the step through Interrupt instead of
        /// Complete.
        /// </summary>
        private void ModesManager_ModeSwitched(IBattlePreparationMode mode)
        {
            this.Interrupt();
        }
    }
}
