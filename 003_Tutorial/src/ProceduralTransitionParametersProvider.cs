/*
 * Component that exposes one serialized set of procedural transition parameters.
 */
using UnityEngine;


public sealed class ProceduralTransitionParametersProvider: TransitionParametersProvider
{
    #region Inspector

    [SerializeField]
    private ProceduralTransitionParameters transitionParameters;

    #endregion


    #region TransitionParametersProvider implementation

    public override ITransitionParameters GetTransitionParameters()
    {
        // The same instance is returned on every call, so setting Duration on it changes the value
        // every later caller gets.
        return transitionParameters;
    }

    #endregion
}
