using UnityEngine;

/// <summary>
/// Class representing any of the shift providers.
/// </summary>
public abstract class GameObjectShiftProvider : MonoBehaviour
{
    /// <summary>
    /// Gets a value indicating whether the current provider is supported.
    /// </summary>
    /// <value><c>true</c> if this instance is supported; otherwise, <c>false</c>.</value>
    public abstract bool IsSupported { get; }

    /// <summary>
    /// Gets the shift amount.
    /// </summary>
    /// <returns>Shifts over x and y axes.</returns>
    /// <param name="shiftBounds">Shift bounds to use on calculation.</param>
    public abstract Vector2 GetShiftAmount(Vector2 shiftBounds);

    /// <summary>
    /// Activate this instance, preparing to provide shifting.
    /// </summary>
    public virtual void Activate()
    {
    }

    /// <summary>
    /// Deactivate this instance, stopping shift providing.
    /// </summary>
    public virtual void Deactivate()
    {
    }
}
