/*
 * Is current while the popup manager reports a popup of the runtime type fixed at construction as
 * active.
 */
using System;

namespace Tutorial
{
    public sealed class PopupTutorialLocation : TutorialLocation
    {
        private readonly Type popupType;

        public PopupTutorialLocation(Type popupType)
        {
            this.popupType = popupType;
        }

        protected override bool IsCurrent()
        {
            return PopupManager.IsPopupActive(popupType);
        }
    }
}    
