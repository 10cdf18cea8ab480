/*
 * Applies the value from the periodic animation base as a uniform local scale to each target,
 * leaving any constrained axis at its current scale. With constraintZ set and value 1.2, a target
 * at (1, 1, 1) becomes (1.2, 1.2, 1).
 */
using UnityEngine;

namespace Dranera.Utils.Unity
{
    /// <summary>
    /// Provides scaling of objects with a random frequency.
    /// </summary>
    public sealed class UIPeriodicalScaling : UIPeriodicalControlAnimation
    {
        [SerializeField]
        private Transform[] targets;

        [SerializeField]
        private bool constraintX;

        [SerializeField]
        private bool constraintY;

        [SerializeField]
        private bool constraintZ;

        #region Private & protected section
        
        protected override void SetValue(float value)
        {
            foreach (Transform target in targets)
            {
                target.localScale = GetScale(target.localScale, value);
            }
        }

        private Vector3 GetScale(Vector3 currentScale, float scaleValue)
        {
            // A set flag keeps the target's own value for that axis, so constrained axes never
            // animate.
            float x = constraintX ? currentScale.x : scaleValue;
            float y = constraintY ? currentScale.y : scaleValue;
            float z = constraintZ ? currentScale.z : scaleValue;
            return new Vector3(x, y, z);
        }

        #endregion

    }
}
