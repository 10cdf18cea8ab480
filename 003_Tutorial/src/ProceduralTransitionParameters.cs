/*
 * Transition parameters that compute progress from a named Easing type through EasingUtils instead
 * of from a curve. The parameterless constructor keeps the field defaults: Linear easing and a 0.2
 * duration.
 */
using System;
using UnityEngine;


[Serializable]
public sealed class ProceduralTransitionParameters : ITransitionParameters
{
    #region Fields

    [Tooltip("Type of the easing the transition has.")]
    [SerializeField]
    private Easing easing = Easing.Linear;

    [Tooltip("Duration of the transition.")]
    [SerializeField]
    private float transitionDuration = 0.2f;

    #endregion


    #region Constructors

    public ProceduralTransitionParameters(float duration, Easing easing)
    {
        transitionDuration = duration;
        this.easing = easing;
    }

    public ProceduralTransitionParameters()
    {
    }

    #endregion


    #region ITransitionParameters implementation
    
    public float Duration
    {
        get { return transitionDuration; }
        set { transitionDuration = value; }
    }

    public float EvaluateTransitionNormValue(float normTransitionTime)
    {
        // The easing type alone decides the shape. Normalized time is passed on without clamping.
        return EasingUtils.Evaluate(easing, normTransitionTime);
    }

    #endregion
}
