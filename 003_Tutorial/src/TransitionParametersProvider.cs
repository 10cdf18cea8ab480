using UnityEngine;


/// <summary>
/// Component that supplies the duration and easing used by iterative transitions.
/// </summary>
public abstract class TransitionParametersProvider: MonoBehaviour
{
    #region Public methods

    /// <summary>
    /// Gets the transition parameters.
    /// </summary>
    /// <returns>The transition parameters.</returns>
    public abstract ITransitionParameters GetTransitionParameters();

    #endregion
}
