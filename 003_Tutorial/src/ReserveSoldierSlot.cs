/*
 * Soldier slot that gives a placed soldier a startup animation clip and shows optional
 * attachments, hiding them again on removal.
 */
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public class ReserveSoldierSlot : SoldierSlot
{
    [Tooltip("Soldier's startup animation clip.")]
    [SerializeField]
    private AnimationClip startupAnimationClip;

    [OptionalProperty]
    [Tooltip("Soldier's attachments.")]
    [SerializeField]
    private SoldierSlotAttachments soldierSlotAttachments;

    public override void PlaceSoldier(PlayerAnimatedSoldierView soldierView)
    {
        base.PlaceSoldier(soldierView);
        soldierView.SetStartupAnimation(startupAnimationClip);

        // Shown after base placement so the soldier view is already stored and parented when
        // attachments look up its bones.
        ShowAttachments();
    }

    public override void RemoveSoldier()
    {
        // Attachments are hidden first because they may be parented to the soldier's bones, and
        // the base removal destroys the soldier's GameObject along with its children.
        HideAttachments();
        base.RemoveSoldier();
    }

    private void ShowAttachments()
    {
        if (soldierSlotAttachments != null)
        {
            soldierSlotAttachments.Show(this);
        }
    }

    private void HideAttachments()
    {
        if (soldierSlotAttachments != null)
        {
            soldierSlotAttachments.Hide();
        }
    }
}
