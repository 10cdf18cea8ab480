/*
 * Shows and hides a scene object by activating it and keeping its own visibility flag. An animated
 * Show also plays the optional particle effect and Animation, and always plays the upgrade UI
 * sound.
 */
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// StaticAnimatedAppearingGameObject provides functionality for
/// instaniated objects which have animation of appearing.
/// </summary>
[SelectionBase]
[UsedImplicitly]
public sealed class StaticAnimatedAppearingGameObject : AnimatedAppearingGameObject
{
    [SerializeField]
    [Tooltip("Visual effect to play when the object appears with animation.")]
    private ParticleSystem upgradeEffect = null;

    [SerializeField]
    [Tooltip("Animation of the object appearing.")]
    private Animation upgradeAnimation = null;

    private bool isVisible;

    public override bool IsVisible
    {
        get { return isVisible; }
    }

    public override void Show(bool isAnimated)
    {
        // The flag is set before activation, so IsVisible is already true for anything that reacts
        // to the object being enabled.
        isVisible = true;
        gameObject.SetActive(true);

        if (isAnimated)
        {
            PlayAppearingAnimation();
        }
    }

    public override void Hide()
    {
        isVisible = false;
        gameObject.SetActive(false);
    }

    private void PlayAppearingAnimation()
    {
        if (upgradeEffect)
        {
            upgradeEffect.Play();
        }

        if (upgradeAnimation)
        {
            upgradeAnimation.Play();
        }

        // Plays even when neither effect is assigned.
        AudioController.Instance.PlayUISfx(AudioKeys.UISfx.Upgrade);
    }
}
