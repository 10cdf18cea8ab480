/*
 * Scales this transform per axis from the effect value, leaving constrained axes as they are.
 */
using UnityEngine;

public sealed class UIScaleFx : UIEffect
{
    [SerializeField]
    private bool xConstraint;

    [SerializeField]
    private bool yConstraint;

    [SerializeField]
    private bool zConstraint;

    [SerializeField]
    private float xFactor = 1f;

    [SerializeField]
    private float yFactor = 1f;

    [SerializeField]
    private float zFactor = 1f;

    private Vector3 initialScale = Vector3.one;

    public override void SaveInitialState()
    {
        initialScale = transform.localScale;
    }

    protected override void SetCurveValue(float normalizedCurveValue)
    {
        float x = GetValue(xConstraint, normalizedCurveValue, xFactor, transform.localScale.x);
        float y = GetValue(yConstraint, normalizedCurveValue, yFactor, transform.localScale.y);
        float z = GetValue(zConstraint, normalizedCurveValue, zFactor, transform.localScale.z);
        transform.localScale = new Vector3(x, y, z);
    }

    public override void ResetToInitialState()
    {
        transform.localScale = initialScale;
    }

    private float GetValue(bool constraint, float curveValue, float factor, float originalValue)
    {
        if (constraint)
        {
            // A constrained axis keeps its current scale.
            return originalValue;
        }

        // Unconstrained axes ignore the saved scale. Factor 1 maps 0 to 0 and 1 to 1, while factor
        // 0.5 maps 0 to 0.5, so the scale rises from 1 minus factor up to 1.
        return ((curveValue - 1f) * factor) + 1f;
    }
}
