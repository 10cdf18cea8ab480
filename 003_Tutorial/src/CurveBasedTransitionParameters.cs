/*
 * Holds a transition duration and an AnimationCurve that turns normalized time into transition
 * progress. It can be filled in the inspector or through the constructor.
 */
using System;
using Dranera.Utils.Unity.Editor;
using UnityEngine;


[Serializable]
public sealed class CurveBasedTransitionParameters : ITransitionParameters
{
    #region Fields

    [Tooltip("Duration of the transition.")]
    [SerializeField]
    private float transitionDuration;

    [Tooltip("Curve representing the normalized transition.")]
    [SerializeField]
    private AnimationCurve transitionCurve;

    #endregion


    #region Constructors

    public CurveBasedTransitionParameters(float duration, AnimationCurve curve)
    {
        transitionDuration = duration;
        transitionCurve = curve;
    }

    #endregion


    #region ITransitionParameters implementation

    public float Duration
    {
        get { return transitionDuration; }
        set { transitionDuration = value; }
    }

    /// <summary>
    /// The time goes straight to the curve, so the curve's keys set the easing and the output
    /// range. Values outside 0 to 1 come back unchanged.
    /// </summary>
    public float EvaluateTransitionNormValue(float normTransitionTime)
    {
        return transitionCurve.Evaluate(normTransitionTime);
    }

    #endregion
}
