using UnityEngine;

/// <summary>
/// Provides visual reaction onto player's interaction with the game object in the scene.
/// </summary>
public sealed class InteractiveObjectVisualReaction : MonoBehaviour
{
    /// <summary>
    /// Both fields must be assigned in the inspector; Awake subscribes without a null check.
    /// </summary>
    [Tooltip("Interactive object, interaction with which need to be visualized.")]
    [SerializeField]
    private TapInteractiveObject interactiveObject;

    [Tooltip("Object responsible for visualization of reaction to interaction.")]
    [SerializeField]
    private ReactionVisualization reaction;

    private void Awake()
    {
        interactiveObject.Tap += InteractiveObject_Tap;
    }

    /// <summary>
    /// Shows visual reaction to the player's interaction of the interactive object.
    /// </summary>
    public void ShowReaction()
    {
        // Disabled reactions are skipped here rather than inside each visualization.
        if (reaction.IsReactionEnabled)
        {
            // Show reaction.
            reaction.ShowReaction();
        }
    }

    /// <summary>
    /// The tap arguments are ignored; every tap triggers the same reaction.
    /// </summary>
    private void InteractiveObject_Tap(ObjectInteractionEventArgs e)
    {
        ShowReaction();
    }
}
