using UnityEngine;

/// <summary>
/// Common part of reaction visualization.
/// </summary>
public abstract class ReactionVisualization : MonoBehaviour
{
    /// <summary>
    /// Checked by callers before ShowReaction; the reaction itself ignores this flag.
    /// </summary>
    [Tooltip("Specify if visual reaction onto player's interaction is enabled.")]
    [SerializeField]
    private bool isReactionEnabled = true;
    
    /// <summary>
    /// Gets a value indicating whether reaction is enabled.
    /// </summary>
    public bool IsReactionEnabled
    {
        get { return isReactionEnabled; }
    }
    
    /// <summary>
    /// Shows reaction.
    /// </summary>
    public abstract void ShowReaction();

    /// <summary>
    /// Resets reaction to initial state.
    /// </summary>
    public abstract void Reset();
}
