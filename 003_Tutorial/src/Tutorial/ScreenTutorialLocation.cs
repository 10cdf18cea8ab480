/*
 * Is current when the menu screens controller has a current screen of the configured type. Unless
 * popups are allowed, any open popup also blocks it.
 */
using System;

namespace Tutorial
{
    public sealed class ScreenTutorialLocation : TutorialLocation
    {
        private readonly Type screenType;
        private readonly bool allowPopups; 

        public ScreenTutorialLocation(Type screenType, bool allowPopups = false)
        {
            this.screenType = screenType;
            this.allowPopups = allowPopups;
        }

        public override string ToString()
        {
            // For example, typeof(BaseOverviewScreen) gives "BaseOverviewScreenTutorialLocation".
            return this.screenType.Name + "TutorialLocation";
        }

        protected override bool IsCurrent()
        {
            // With the default allowPopups of false, any active popup makes the location not
            // current, even over the right screen.
            if (!this.allowPopups && PopupManager.IsActiveAtLeastOne)
            {
                return false;
            } 
           
            if (MenuScreensController.HasCurrentScreen())
            {
                return MenuScreensController.IsCurrentScreen(this.screenType);
            }

            return false;
        }
    }
}
