using System;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

/// <summary>
/// Provides fade in/out transition by changing UI rectangle's alpha value.
/// </summary>
public sealed class UIFadeTransition : GenericIterativeTransition<float>
{
    private const float EPSILON = 0.001f;

    /// <summary>
    /// UI rectangle which alpha state is to be animated.
    /// </summary>
    [Tooltip("UI rectangle which alpha state is to be animated.")]
    [SerializeField]
    private UIRect target;

    /// <summary>
    /// Minimal value of alpha of the UI rectangle.
    /// </summary>
    [Tooltip("Minimal value of alpha of the UI rectangle.")]
    [SerializeField]
    private float minAlpha;

    /// <summary>
    /// Additional UI rectangles which alpha state is to be animated.
    /// </summary>
    [Tooltip("Additional UI rectangles which alpha state is to be animated.")]
    [OptionalProperty]
    [SerializeField]
    private UIRect[] additionalTargets;

    /// <summary>
    /// Maximal value of alpha of the UI rectangle.
    /// </summary>
    [Tooltip("Maximal value of alpha of the UI rectangle.")]
    [SerializeField]
    private float maxAlpha = 1f;

    #region Properties

    /// <summary>
    /// Anything above minAlpha counts as visible, even during a fade.
    /// </summary>
    public override bool IsVisible
    {
        get { return target.alpha > minAlpha; }
    }

    protected override bool IsCompletelyVisible
    {
        // Alpha is compared within 0.001 because interpolated floats may miss maxAlpha exactly.
        get { return Math.Abs(target.alpha - maxAlpha) < EPSILON; }
    }

    protected override float UpperBound
    {
        get { return maxAlpha; }
    }

    protected override float LowerBound
    {
        get { return minAlpha; }
    }
    #endregion
    protected override void SetAnimatedValue(float value)
    {
        target.alpha = value;
        // Additional targets follow the main target; the array is expected to be non-null, even if
        // empty.
        foreach (UIRect additionalTarget in additionalTargets)
        {
            additionalTarget.alpha = value;
        }
    }

    protected override float GetInterpolatedValue(float from, float to, float processNormalizedValue)
    {
        // Linear interpolation. Example: from 0, to 1 at 0.25 gives 0.25.
        return from * (1f - processNormalizedValue) + to * processNormalizedValue;
    }
}
