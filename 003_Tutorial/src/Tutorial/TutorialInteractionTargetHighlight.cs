using UnityEngine;

namespace Tutorial
{
    /// <summary>
    /// Marks an object that the tutorial points the player at; Enable shows the highlight, Disable
    /// hides it.
    /// </summary>
    public abstract class TutorialInteractionTargetHighlight : MonoBehaviour
    {
        public abstract void Enable();

        public abstract void Disable();
    }
}
