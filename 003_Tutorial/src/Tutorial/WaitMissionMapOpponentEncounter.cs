/*
 * Wait step that completes once the tagged mission map screen reports that a battle started on its
 * map infrastructure. Without the screen, the step is interrupted on start.
 */
using JetBrains.Annotations;

namespace Tutorial
{
    /// <summary>Allows to track mission map elements and their interaction.</summary>
    public sealed class WaitMissionMapOpponentEncounter : WaitUserAction
    {
        private readonly GameObjectTagName missionMapScreen;
        private MissionMapScreen mapScreen;

        public WaitMissionMapOpponentEncounter([NotNull] ITutorialActionPointer actionPointer, [NotNull] TutorialLocation requiredLocation, GameObjectTagName missionMapScreen)
            : base(actionPointer, requiredLocation)
        {
            this.missionMapScreen = missionMapScreen;
        }

        protected override void OnStart()
        {
            this.mapScreen = GameObjectTag.GetTaggedComponent<MissionMapScreen>(this.missionMapScreen, true);

            // The handler hangs on MapInfrastructure, not on the screen itself, so finish must
            // reach the same object.
            if (this.mapScreen)
                this.mapScreen.MapInfrastructure.BattleStarted += this.MapScreen_BattleStarted;
            else
                this.Interrupt();
        }

        protected override void OnFinish()
        {
            if (this.mapScreen)
            {
                // Unsubscribes and clears the reference, so a second finish does nothing further.
                this.mapScreen.MapInfrastructure.BattleStarted -= this.MapScreen_BattleStarted;
                this.mapScreen = null;
            }
        }

        private void MapScreen_BattleStarted()
        {
            this.Complete();
        }
    }
}
