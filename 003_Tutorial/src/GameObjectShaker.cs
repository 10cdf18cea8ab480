using UnityEngine;

/// <summary>
/// Class representing any of the game object shakers.
/// </summary>
public abstract class GameObjectShaker : MonoBehaviour
{
    /// <summary>
    /// Gets a value indicating whether this instance's game object is shaking.
    /// </summary>
    /// <value><c>true</c> if this instance is shaking; otherwise, <c>false</c>.</value>
    public bool IsShaking { get; protected set; }

    /// <summary>
    /// Starts the shake with the specified strength.
    /// </summary>
    /// <param name="strength">The strength.</param>
    public abstract void StartShake(float strength = 1f);

    /// <summary>
    /// Starts the shake with the specified strength and duration.
    /// </summary>
    /// <param name="strength">The strength.</param>
    /// <param name="duration">The duration.</param>
    public abstract void StartShake(float strength, float duration);
    
    /// <summary>
    /// Stops the shake.
    /// </summary>
    public abstract void StopShake();
}
