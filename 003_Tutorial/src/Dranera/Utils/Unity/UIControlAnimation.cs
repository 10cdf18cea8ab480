using UnityEngine;

namespace Dranera.Utils.Unity
{
    /// <summary>
    /// Provides infinite animation of controls.
    /// </summary>
    public abstract class UIControlAnimation : MonoBehaviour
    {
        /// <summary>
        /// Value indicating whether the animation should start on game object enabling.
        /// </summary>
        [Tooltip("Value indicating whether the animation should start on game object enabling.")]
        [SerializeField]
        private bool isStartOnEnable;

        /// <summary>
        /// Value indicating whether the animation should stop on game object disabling.
        /// </summary>
        [Tooltip("Value indicating whether the animation should stop on game object enabling.")]
        [SerializeField]
        private bool isStopOnDisable;

        /// <summary>
        /// Play and Stop are driven by the two flags only; with both off the animation needs
        /// explicit calls.
        /// </summary>
        private void OnEnable()
        {
            if (isStartOnEnable)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            if (isStopOnDisable)
            {
                Stop();
            }
        }

        #region Public section

        /// <summary>
        /// Starts the animation.
        /// </summary>
        public abstract void Play();

        /// <summary>
        /// Stops the animation.
        /// </summary>
        public abstract void Stop();

        #endregion

    }
}
