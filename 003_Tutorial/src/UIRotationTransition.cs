/*
 * Rotates a target around its local z axis between minRotationZ (the hidden lower bound, default
 * 90) and maxRotationZ (the shown upper bound, default -90). The base iterative transition
 * interpolates between them linearly.
 */
using UnityEngine;


public sealed class UIRotationTransition : GenericIterativeTransition<float>
{
    private const float EPSILON = 0.001f;

    [Tooltip("Game object to apply rotation to.")]
    [SerializeField]
    private Transform target;

    [Tooltip("Minimal value of y-component of rotation.")]
    [SerializeField]
    private float minRotationZ = 90;

    [Tooltip("Maximal value of y-component of rotation.")]
    [SerializeField]
    private float maxRotationZ = -90;

    #region GenericUITransition implementation

    public override bool IsVisible
    {
        // Unity reports eulerAngles.z in the range [0, 360), and that value is what gets compared
        // with minRotationZ.
        get { return target.localRotation.eulerAngles.z > minRotationZ; }
    }

    protected override bool IsCompletelyVisible
    {
        get { return Mathf.Abs(target.localRotation.eulerAngles.z - maxRotationZ) < EPSILON; }
    }

    protected override float UpperBound
    {
        get { return maxRotationZ; }
    }

    protected override float LowerBound
    {
        get { return minRotationZ; }
    }

    protected override void SetAnimatedValue(float value)
    {
        var eulers = target.localRotation.eulerAngles;
        // AddZ is given the offset from the current z to the requested value, not the value
        // itself. The x and y angles are taken from the current rotation.
        var requiredMaintainedRotation = eulers.AddZ(value - eulers.z);
        target.localRotation = Quaternion.Euler(requiredMaintainedRotation);
    }

    protected override float GetInterpolatedValue(float from, float to, float processNormalizedValue)
    {
        // From 90 to -90 at 0.5 this gives 0.
        return from * (1 - processNormalizedValue) + to * processNormalizedValue;
    }

    #endregion
}
