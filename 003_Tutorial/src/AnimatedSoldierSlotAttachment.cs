/*
 * Extends slot attachment placement by calling Rebind on its Animator after the base class has
 * reparented the attachment.
 */
using UnityEngine;

public sealed class AnimatedSoldierSlotAttachment : SoldierSlotAttachment
{

    [SerializeField]
    private Animator attachmentAnimationController;

    protected override void Attach()
    {
        base.Attach();
        attachmentAnimationController.Rebind();
    }
}
