/*
 * Tutorial highlight that plays every configured UI control animation on Enable and stops them all
 * on Disable. Both methods can also be run from the Inspector context menu.
 */
using Tutorial;
using UnityEngine;
using Dranera.Utils.Unity;

public sealed class TutorialTargetUIControlHighlight : TutorialInteractionTargetHighlight
{
    [SerializeField]
    private UIControlAnimation[] controlsAnimations;

    [ContextMenu("Enable")]
    public override void Enable()
    {
        foreach (UIControlAnimation animation in this.controlsAnimations)
            animation.Play();
    }

    [ContextMenu("Disable")]
    public override void Disable()
    {
        foreach (UIControlAnimation animation in this.controlsAnimations)
            animation.Stop();
    }
}
