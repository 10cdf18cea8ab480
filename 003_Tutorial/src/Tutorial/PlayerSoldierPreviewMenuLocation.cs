/*
 * Tutorial location that is current while a tagged soldier preview menu exists and shows one
 * required right-side tab. The view is looked up by tag again on every IsCurrent call.
 */
namespace Tutorial
{
    public sealed class PlayerSoldierPreviewMenuLocation : TutorialLocation
    {
        private readonly GameObjectTagName playerSoldierPreviewMenuSwitcher;
        private readonly PlayerSoldierPreviewMainView.RightSideTab requiredTab;

        public PlayerSoldierPreviewMenuLocation(GameObjectTagName playerSoldierPreviewMenuSwitcher,
            PlayerSoldierPreviewMainView.RightSideTab requiredTab)
        {
            this.playerSoldierPreviewMenuSwitcher = playerSoldierPreviewMenuSwitcher;
            this.requiredTab = requiredTab;
        }

        public override string ToString()
        {
            return string.Format("SoldierPreviewMenuLocation_" + this.requiredTab);
        }

        protected override bool IsCurrent()
        {
            return this.IsRequirdTabActive();
        }

        private bool IsRequirdTabActive()
        {
            // The lookup goes by the switcher tag passed in. If no PlayerSoldierPreviewMainView is
            // found, the Unity null check below fails and the location is not current.
            var soldierPreviewMenu = GameObjectTag.GetTaggedComponent<PlayerSoldierPreviewMainView>(
                playerSoldierPreviewMenuSwitcher, true);

            if (soldierPreviewMenu)
                return soldierPreviewMenu.CurrentTab == requiredTab;

            return false;
        }
    }
}
