namespace Tutorial
{
    public sealed class BattleSoldierContextMenuLocation : TutorialLocation
    {
        private readonly GameObjectTagName battleSoldierActionContextMenuTag;

        public BattleSoldierContextMenuLocation(GameObjectTagName battleSoldierActionContextMenuTag)
        {
            this.battleSoldierActionContextMenuTag = battleSoldierActionContextMenuTag;
        }

        protected override bool IsCurrent()
        {
            TrooperActionsContextFloatingView actionsContextFloatingView = GameObjectTag.GetTaggedComponent<TrooperActionsContextFloatingView>(this.battleSoldierActionContextMenuTag, true);

            if (actionsContextFloatingView)
            {
                // Being partly visible is not enough here, because the stricter
                // IsCompletelyVisible flag is read instead of a plain visibility flag.
                return actionsContextFloatingView.IsCompletelyVisible;
            }

            return false;
        }
    }
}
