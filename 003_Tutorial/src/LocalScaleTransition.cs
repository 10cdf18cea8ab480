using System;
using UnityEngine;


/// <summary>
/// Object responsible for transition by scaling.
/// </summary>
public sealed class LocalScaleTransition : GenericIterativeTransition<float>
{
    /// <summary>
    /// Scale tolerance for the visibility checks.
    /// </summary>
    private const float EPSILON = 0.01f;

    [Tooltip("Target transform component to apply scale transition to.")]
    [SerializeField]
    private Transform target;

    [Tooltip("Maximal scale of the transition.")]
    [SerializeField]
    private float maxScale = 1.0f;

    [Tooltip("Minimal scale of the transition.")]
    [SerializeField]
    private float minScale = 0.01f;

    #region Properties

    /// <summary>
    /// Gets a value indicating whether this instance is visible on the screen.
    /// </summary>
    /// <value><c>true</c> if this instance is visible; otherwise, <c>false</c>.</value>
    public override bool IsVisible
    {
        // Only the X axis is read; SetAnimatedValue keeps all three axes equal.
        get { return target.localScale.x - minScale > EPSILON; }        
    }

    /// <summary>
    /// Shows skip the animation when the scale is within 0.01 of maxScale.
    /// </summary>
    protected override bool IsCompletelyVisible
    {
        get { return Mathf.Abs(target.localScale.x - maxScale) < EPSILON; }
    }

    #endregion
    

    #region GenericIterativeTransition implementation

    protected override float UpperBound
    {
        get { return maxScale; }
    }

    protected override float LowerBound
    {
        get { return minScale; }
    }

    protected override void SetAnimatedValue(float value)
    {
        target.localScale = new Vector3(value, value, value);
    }

    protected override float GetInterpolatedValue(float from, float to, float processNormalizedValue)
    {
        return from * (1 - processNormalizedValue) + to * processNormalizedValue;
    }

    #endregion
}
