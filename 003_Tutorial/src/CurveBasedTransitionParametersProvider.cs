/*
 * Component that hands out curve-based transition parameters built from its inspector duration
 * (default 0.2) and serialized curve.
 */
using System;
using Dranera.Utils.Unity.Editor;
using UnityEngine;
using Object = UnityEngine.Object;


public sealed class CurveBasedTransitionParametersProvider: TransitionParametersProvider
{
    #region Fields

    [SerializeField]
    private SerializedAnimationCurve curve;
    
    [SerializeField]
    private float duration = 0.2f;

    #endregion


    #region TransitionParametersProvider implementation

    public override ITransitionParameters GetTransitionParameters()
    {
        // A new object is built on every call, so setting Duration on the result leaves this
        // component's fields untouched.
        return new CurveBasedTransitionParameters(duration, curve.Curve);
    }

    #endregion
}
