/*
 * Reports the battle setup view as current when a component is found under the tag given at
 * construction and that component says it is visible. If the tag lookup yields nothing, the
 * location is not current.
 */
namespace Tutorial
{
    public sealed class BattleSetupLocation : TutorialLocation
    {
        private readonly GameObjectTagName battleSetupViewTag;

        public BattleSetupLocation(GameObjectTagName battleSetupViewTag)
        {
            this.battleSetupViewTag = battleSetupViewTag;
        }

        protected override bool IsCurrent()
        {
            BattleSetupView battleSetupView = GameObjectTag.GetTaggedComponent<BattleSetupView>(this.battleSetupViewTag, true);

            if (battleSetupView)
            {
                return battleSetupView.IsVisible;
            }

            return false;
        }
    }
}
