using UnityEngine;

namespace Dranera.Utils.Unity
{
    /// <summary>
    /// Provides up and down jumping of objects with a random frequency.
    /// </summary>
    public sealed class UIPeriodicalJumping : UIPeriodicalControlAnimation
    {
        /// <summary>
        /// Array of targets of animation.
        /// </summary>
        [Tooltip("Array of targets of animation.")]
        [SerializeField]
        private Transform[] targets;

        #region Private & protected section
        
        protected override void SetValue(float value)
        {
            foreach (Transform target in targets)
            {
                // The value sets the Y position directly, so the curve and transform must produce
                // absolute local positions.
                target.localPosition = new Vector3(target.localPosition.x, value, target.localPosition.z);
            }
        }

        #endregion

    }
}
