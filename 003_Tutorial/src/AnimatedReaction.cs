/*
 * Plays a serialized Animation together with the UI button-click sound when a reaction is shown,
 * and resets it with a Sample call at 1.0 on the same animation.
 */
using UnityEngine;

/// <summary>
/// Reaction by playing animation on interaction.
/// </summary>
public sealed class AnimatedReaction : ReactionVisualization
{
    [Tooltip("Animation to play to visualize interaction.")]
    [SerializeField]
    private Animation reactionAnimation;
    
    /// <inheritdoc/>
    public override void ShowReaction()
    {
        reactionAnimation.Play();
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.ButtonClick);
    }

    /// <inheritdoc/>
    public override void Reset()
    {
        reactionAnimation.Sample(1.0f);
    }
}
