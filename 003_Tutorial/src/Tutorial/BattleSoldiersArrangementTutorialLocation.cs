namespace Tutorial
{
    public sealed class BattleSoldiersArrangementTutorialLocation : TutorialLocation
    {
        public BattleSoldiersArrangementTutorialLocation()
        {
        }

        protected override bool IsCurrent()
        {
            bool isBattleGameLocation = this.IsBattleGameLocation();
            BattleVisualizer battleVisualizer = Singleton<BattleVisualizer>.Instance;
            // If no visualizer instance exists, the && short-circuits, so the arrangement flag is
            // never read and the result is false.
            bool isSoldiersArrangementInProgress = battleVisualizer && battleVisualizer.IsSoldiersArrangementInProgress;

            return isBattleGameLocation && isSoldiersArrangementInProgress;
        }

        private bool IsBattleGameLocation()
        {
            Location currentLocation = GameContext.Game.CurrentLocation;
            return currentLocation is BattleLocation;
        }
    }
}
